using UnityEngine;

/// <summary>
/// Input target of this client's own player in a networked battle: moving, aiming, skills and
/// items go straight to the player. The game events (gold, hurt, death...) are not decided here:
/// they come from the room as messages; ServerPlayerController is the one that sends them.
/// </summary>
public class ClientPlayerController : PlayerController
{
	private NetView netView;

	/// <summary>
	/// The player's network view; one is added when the player has none.
	/// </summary>
	public NetView NetView
	{
		get
		{
			if (netView == null)
			{
				netView = GetComponent<NetView>();
				if (netView == null)
				{
					netView = gameObject.AddComponent<NetView>();
				}
			}
			return netView;
		}
	}

	public override void SetMoveDir(Vector2 dir)
	{
		if (dir != Vector2.zero && !CharStateAlive())
		{
			return;
		}
		Controller.SyncMoveDir(dir);
	}

	public override void SetFaceDir(Vector2 dir)
	{
		if (dir != Vector2.zero && !CharStateAlive())
		{
			return;
		}
		Controller.SyncShootDir(dir);
	}

	public override void SetFaceDirPriority(Vector2 dir)
	{
		faceDirPriority = dir;
		SetFaceDir(dir);
	}

	public override void TryUseSkill(int skillID)
	{
		int level = 1;
		CharacterStatus status = CharState;
		if (status != null && status.gamingCharData != null)
		{
			CharacterStoreData storeData = PlayerStoreData.Instance.getCharData(status.gamingCharData.charID);
			if (storeData != null && storeData.HasSkill(skillID))
			{
				level = storeData.GetSkill(skillID).skillLevel;
			}
		}
		Controller.OnUseSkill(skillID, level);
	}

	public override void TryUseItem(int itemID)
	{
		Controller.OnUseItem(itemID);
	}

	public override void OnTryResurrection()
	{
		Controller.OnResurrection();
	}

	private bool CharStateAlive()
	{
		CharacterStatus status = CharState;
		return status == null || status.alive;
	}
}
