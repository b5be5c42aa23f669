/// <summary>
/// Caches the number of waves played, read once from the battle scene's endless spawner, and
/// derives the diamond award from it. OnReset clears the cache so the next read fetches it again.
/// </summary>
public static class EndlessModeAward
{	
	private static int awardDiamond = 0;
	private static int berNumber = 0;
	public static int AwardDiamond
	{	
		get
		{
			awardDiamond = (int)CsConst.AwardDiamond(BerNumber);
			return awardDiamond;
		}
	}
	
	public static int BerNumber
	{		
		get
		{
			if(berNumber == 0)
				berNumber = UnityEngine.GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().endlessSpawner.playedWaveCount;
			return berNumber;
		}
	}
	
	public static void OnReset()
	{
		berNumber = 0;
		awardDiamond = 0;
	}
}
