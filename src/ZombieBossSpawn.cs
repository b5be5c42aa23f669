using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss mode: the zombies of the map's last wave are the bosses; they come out near the player and
/// the boss life bar follows the one still standing. The other waves' zombies keep coming while a
/// boss lives. When every boss is dead, BossModeController.OnAllBossKilled is called.
/// </summary>
public class ZombieBossSpawn : MonoBehaviour
{
	public float spawnCD = 2f;
	public int maxExistZombieNum = 8;

	[HideInInspector]
	public BossLife bossLifeUI;
	[HideInInspector]
	public bool startSpawn;

	private ZombieSpawnManager spawnManager;
	private List<EnemyStatus> bosses = new List<EnemyStatus>();
	private List<int> minionPool = new List<int>();
	private bool allKilled;

	protected ZombieSpawnManager SpawnManager
	{
		get
		{
			// Unity's null check is used here. The component is looked up once and then cached.
			if (!spawnManager)
			{
				spawnManager = GetComponent<ZombieSpawnManager>();
			}
			return spawnManager;
		}
	}

	public List<EnemyStatus> Bosses
	{
		get { return bosses; }
	}

	public void StartSpawn()
	{
		MonsterWaveData waveData = SpawnManager.waveData;
		// Without waves nothing spawns and startSpawn is left unchanged.
		if (waveData == null || waveData.zombieWaves.Count == 0)
		{
			Debug.Log("ZombieBossSpawn: the map has no waves");
			return;
		}
		bosses.Clear();
		allKilled = false;
		startSpawn = true;

		// The last wave holds the bosses. When the map has only one wave, there are no minions.
		WaveInfo bossWave = waveData.zombieWaves[waveData.zombieWaves.Count - 1];
		foreach (WaveZombie boss in bossWave.zombieList)
		{
			for (int i = 0; i < boss.num; i++)
			{
				GameObject bossObj = SpawnManager.SpawnZombie(boss.zombieID, SpawnManager.RandomPosition(SpawnStrategy.Nearby));
				EnemyStatus status = bossObj.GetComponent<EnemyStatus>();
				// A boss without EnemyStatus still spawns but is not tracked. If no boss has one,
				// bosses stays empty and Update never reports the kill.
				if (status != null)
				{
					bosses.Add(status);
				}
			}
		}

		minionPool.Clear();
		for (int w = 0; w < waveData.zombieWaves.Count - 1; w++)
		{
			foreach (WaveZombie zombie in waveData.zombieWaves[w].zombieList)
			{
				for (int i = 0; i < zombie.num; i++)
				{
					// The pool holds one entry per zombie, so ids are weighted by num: with A×3
					// and B×1, A is picked 3 times in 4.
					minionPool.Add(zombie.zombieID);
				}
			}
		}

		ShowBoss(CurrentBoss());
		if (minionPool.Count > 0)
		{
			StartCoroutine(SpawnMinions());
		}
	}

	public void StopSpawner()
	{
		startSpawn = false;
	}

	void Update()
	{
		// allKilled makes the kill handling below run only once.
		if (!startSpawn || allKilled || bosses.Count == 0)
		{
			return;
		}
		EnemyStatus boss = CurrentBoss();
		if (boss == null)
		{
			allKilled = true;
			startSpawn = false;
			if (bossLifeUI != null)
			{
				bossLifeUI.HpPercentage = 0;
				bossLifeUI.IsShow = false;
			}
			GameObject sceneManager = GameObject.Find("BattleSceneManager");
			if (sceneManager != null)
			{
				BossModeController mode = sceneManager.GetComponent<BossModeController>();
				if (mode != null)
				{
					mode.OnAllBossKilled();
				}
			}
			return;
		}
		ShowBoss(boss);
	}

	// The first boss still alive; null when all are dead.
	private EnemyStatus CurrentBoss()
	{
		foreach (EnemyStatus boss in bosses)
		{
			// A boss counts as dead once it is destroyed, not alive, or at 0 health or below.
			if (boss != null && boss.alive && boss.currentHealth > 0)
			{
				return boss;
			}
		}
		return null;
	}

	private void ShowBoss(EnemyStatus boss)
	{
		if (bossLifeUI == null || boss == null)
		{
			return;
		}
		bossLifeUI.IsShow = true;
		bossLifeUI.BossName = boss.data.MonsterName;
		// The head picture follows the boss's index in bosses. An index out of range keeps the
		// previous head.
		int index = bosses.IndexOf(boss);
		if (bossLifeUI.bossPics != null && index >= 0 && index < bossLifeUI.bossPics.Count)
		{
			bossLifeUI.BossHead = bossLifeUI.bossPics[index];
		}
		bossLifeUI.HpPercentage = boss.currentHealth / boss.MaxHP;
	}

	private IEnumerator SpawnMinions()
	{
		while (startSpawn)
		{
			// The wait comes first, so the first minion appears spawnCD seconds after start. The
			// loop ends within one spawnCD after startSpawn is cleared.
			yield return new WaitForSeconds(spawnCD);
			// Ticks at the cap are skipped and not made up, so at most one minion spawns per
			// spawnCD.
			if (startSpawn && SpawnManager.CurrentAliveZombieNum < maxExistZombieNum)
			{
				int zombieID = minionPool[Random.Range(0, minionPool.Count)];
				SpawnManager.SpawnZombie(zombieID, SpawnManager.RandomPosition(SpawnStrategy.Global));
			}
		}
	}
}
