using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The networked battle: two clients in one process, joined through the room stand-in. Client A is
    /// NetworkManager.Instance and owns the player (ServerPlayerController); client B is a second
    /// NetworkManager with its own connection, and holds A's player as a RemotePlayerImp with the
    /// same view id.
    /// </summary>
    public class NetworkBattleTests : Engine
    {
        private const uint PlayerViewID = 1;

        private readonly int defaultPort = NetworkManager.roomPort;
        private RoomServer.Server room;
        private NetworkManager clientB;

        public NetworkBattleTests()
        {
            room = new RoomServer.Server(0);
            room.Start();
            NetworkManager.roomPort = room.Port;
        }

        public override void Dispose()
        {
            NetworkManager.Instance.Close();
            if (clientB != null)
            {
                clientB.Close();
            }
            room.Dispose();
            NetworkManager.roomPort = defaultPort;
            base.Dispose();
        }

        // Client A (made first, so it is the Instance) dials on its first message, as the game does;
        // client B dials the room itself. The room passes a message only to the connections it has
        // taken in, so B is waited for.
        private void JoinClients()
        {
            Assert.NotNull(NetworkManager.Instance);
            clientB = new GameObject("NetworkManager B").AddComponent<NetworkManager>();
            Assert.True(clientB.Connect());
            Assert.True(RunUntil(() => room.ClientCount == 1, 3000));
        }

        // Client A's own player: it reports its game events through the room.
        private static ServerPlayerController MakeOwnPlayer()
        {
            GameObject go = new GameObject("PlayerA");
            go.tag = "Player";
            ServerPlayerController controller = go.AddComponent<ServerPlayerController>();
            controller.NetView.ViewID = PlayerViewID;
            return controller;
        }

        // Client B's copy of that player, with what a player model carries (the components that
        // InitPlayer turns on, the "light" and "shadows" children, the clips PlayerAnimation sets
        // up), initialised from the character data.
        private static RemotePlayerImp MakeRemotePlayer(GamingCharData charData)
        {
            GameObject go = new GameObject("PlayerA copy");
            go.SetActive(false);
            go.tag = "Player";
            new GameObject("light").transform.parent = go.transform;
            new GameObject("shadows").transform.parent = go.transform;

            Animation animation = go.AddComponent<Animation>();
            PlayerAnimation playerAnimation = go.AddComponent<PlayerAnimation>();
            playerAnimation.moveAnimations = new MoveAnimation[0];
            playerAnimation.idle = Clip(animation, "idle");
            playerAnimation.shoot = Clip(animation, "shoot");
            playerAnimation.run = Clip(animation, "run");
            playerAnimation.rest = Clip(animation, "rest");
            playerAnimation.reload = Clip(animation, "reload");
            playerAnimation.dead = Clip(animation, "dead");
            playerAnimation.rebirth = Clip(animation, "rebirth");

            go.AddComponent<CapsuleCollider>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<PlayerMovementMoter>();
            go.AddComponent<SpecialSkillsController>();
            go.AddComponent<PlayerBuffManager>();
            go.AddComponent<CharacterStatus>();
            go.AddComponent<Weapon>().attribute = new WeaponAttribute();
            go.AddComponent<NetView>().ViewID = PlayerViewID;
            RemotePlayerImp imp = go.AddComponent<RemotePlayerImp>();
            go.SetActive(true);

            imp.InitPlayer(charData);
            return imp;
        }

        private static AnimationClip Clip(Animation animation, string name)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            animation.AddClip(clip, name);
            return clip;
        }

        // Coken at level 1: 300 HP, defence 5.
        private static GamingCharData Coken()
        {
            GamingCharData data = new GamingCharData();
            data.charID = 1;
            data.charName = "Coken";
            data.level = 1;
            data.gunID = 71;
            return data;
        }

        [Fact]
        public void GoldCollectedByOneClientReachesTheOthersRemotePlayer()
        {
            JoinClients();
            ServerPlayerController own = MakeOwnPlayer();
            PlayerBattleStatistics remoteStats = MakeRemotePlayer(Coken()).GetComponent<PlayerBattleStatistics>();

            own.OnTryCollectGold(25);

            Assert.True(RunUntil(() => remoteStats.CollectedGold != 0, 3000));
            Assert.Equal(25, remoteStats.CollectedGold);
        }

        [Fact]
        public void PlayerHurtTakesTheRemotePlayersLifeDown()
        {
            JoinClients();
            ServerPlayerController own = MakeOwnPlayer();
            CharacterStatus remoteStatus = MakeRemotePlayer(Coken()).GetComponent<CharacterStatus>();
            Assert.Equal(300, remoteStatus.CurrentHp);
            // A zombie of the battle, known to both clients by its view id.
            GameObject zombie = new GameObject("zombie");
            zombie.AddComponent<NetView>().ViewID = NetView.NextZombieID();

            // A zombie's swing, sent as ZombieAttackFX sends it.
            own.gameObject.SendMessage("ApplyDamage", new BuffDmgInfo(40f, 0, zombie, DamageType.Other, 0));

            // The remote player's defence (5%) takes 2 off the 40 the message carries.
            Assert.True(RunUntil(() => remoteStatus.CurrentHp != 300, 3000));
            Assert.Equal(262, remoteStatus.CurrentHp);
        }
    }
}
