using UnityEngine;

/// <summary>
/// One player's counts in the current battle: deaths, kills and gold. Each death makes the next
/// resurrection dearer.
/// </summary>
public class PlayerBattleStatistics : MonoBehaviour
{
	private int deathCount;
	private int killCount;
	private int collectedGold;

	public int DeathCount
	{
		get { return deathCount; }
	}

	public int KillCount
	{
		get { return killCount; }
	}

	public int CollectedGold
	{
		get { return collectedGold; }
	}

	/// <summary>
	/// Diamonds the next resurrection costs: the battle price once for every death so far.
	/// </summary>
	public int ResurrectionDiamond
	{
		get { return CsConst.ResurrectionDiamond * Mathf.Max(1, deathCount); }
	}

	public void OnDeath()
	{
		deathCount++;
	}

	public void OnKilledZombie()
	{
		killCount++;
	}

	public void OnCollectGold(int gold)
	{
		collectedGold += gold;
	}
}
