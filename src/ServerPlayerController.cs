/// <summary>
/// Overrides the gold, buff, heal, damage, dying, kill and level-up hooks so that each one sends a
/// protocol message through NetworkManager tagged with this player's NetView.ViewID. The damage
/// messages also carry the attacker's or shooter's ViewID, read from its WNetworkViewBase
/// component, so that source must have one. None of these overrides change the player's state
/// directly; they only report the event.
/// </summary>
public class ServerPlayerController : ClientPlayerController
{
    public override void OnTryCollectGold(int gold)
    {
        NetworkManager.Instance.SendProtocol(new PlayerGetGold(NetView.ViewID, 0, gold));
    }

    public override void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue)
    {
        NetworkManager.Instance.SendProtocol(new PlayerGetBuff(NetView.ViewID, 0, (int)buffID, duration, buffValue));
    }

    public override void OnTryHpRecovery(int recoverHp)
    {
        NetworkManager.Instance.SendProtocol(new PlayerGetHeal(NetView.ViewID, 0, recoverHp));
    }

    protected override void ApplyDamage(BuffDmgInfo atkInfo)
    {
        NetworkManager.Instance.SendProtocol(new PlayerHurt(NetView.ViewID, 0, atkInfo.dmg, atkInfo.buff, atkInfo.applier.GetComponent<WNetworkViewBase>().ViewID));
    }

    protected override void ApplyDamage(BulletInfo bullet)
    {
        NetworkManager.Instance.SendProtocol(new PlayerHurt(NetView.ViewID, 0, bullet.dmg, bullet.effect, bullet.shooter.GetComponent<WNetworkViewBase>().ViewID));
    }

    public override void OnStartDying()
    {
        NetworkManager.Instance.SendProtocol(new PlayerStartDying(NetView.ViewID, 0));
    }
    public override void OnKilledEnemy(int exp)
    {
        NetworkManager.Instance.SendProtocol(new PlayerKillZombie(NetView.ViewID, 0 , exp));
    }

    public override void OnLevelUp(int lv)
    {
        NetworkManager.Instance.SendProtocol(new PlayerLevelUp(NetView.ViewID, 0, lv));
    }
}
