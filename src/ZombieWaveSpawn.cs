/*
 * Runs wave-based spawning through ZombieSpawnManager. Each wave copies its zombie counts and
 * bursts half of them, capped at maxSpawnBurst, at global positions. The rest come near a player
 * every spawnCD seconds while no more than maxExistZombieNum are alive. When a wave's zombies run
 * out, it waits for the alive count to fall to minExistZombieNum before starting the next wave.
 * After the last wave it tells BattleSceneManager the scene is finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieWaveSpawn : MonoBehaviour {

    [HideInInspector]
    public int totalZombieNum;			
    [HideInInspector]
    public int totalWaveCount;
    /// <summary>
    /// Zombies still to spawn; each wave start adds to it rather than resetting it.
    /// </summary>
    protected int totalUnspawnZombieNum;		
    protected List<WaveZombie> unspawnZombies;

    public bool spawning;					
    public bool isKillZombieMode;
    public bool nearByCreateZombie = true;			
    private ZombieSpawnManager spawnManager;
    private BattleSceneManager sceneManager;

    /// <summary>
    /// Starts at -1 so the first StartSpawnWave moves it to wave 0.
    /// </summary>
    [HideInInspector]
    public int currentWaveIndex = -1;		
    protected ISpawnZombie spawnZombieImp;

    public float spawnCD = 0.1f;					
    public int maxExistZombieNum = 10;			
    public int maxSpawnBurst = 10;				
    public int minExistZombieNum = 6;				

    protected ZombieSpawnManager SpawnManager {
        get {
            if (!spawnManager)
            {
                spawnManager = GetComponent<ZombieSpawnManager>();
            }
            return spawnManager;
        }
    }

    protected BattleSceneManager SceneManager {
        get {
            if (!sceneManager)
            {
                sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
            }
            return sceneManager;
        }
    }

    public virtual void StartSpawner (ISpawnZombie spawnImp) {
        SpawnManager.nearByCreateZombie=nearByCreateZombie;
        spawnZombieImp = spawnImp;
        totalZombieNum = 0;

        foreach (WaveInfo info in SpawnManager.waveData.zombieWaves) {
            foreach (WaveZombie zombie in info.zombieList) {
                totalZombieNum += zombie.num;
            }
        }

        totalWaveCount = SpawnManager.waveData.zombieWaves.Count;

        StartSpawnWave();
        //检查是否完成生成
        if (isKillZombieMode) {
            //开启杀怪目标监视器
            StartCoroutine(killZombieModeCompleteCheck());
        }
    }

    protected virtual void OnDestroy () {
    }

    protected void StartSpawnWave () {
        SpawnManager.nearByCreateZombie=nearByCreateZombie;
        spawning = true;

        currentWaveIndex++;

        // Stops when the waves are exhausted or kill mode has reached its total, before the index
        // is used to read wave data.
        if(CheckNewWaveInfo())
            return;

        //检查波次记录
        GuideManager.Instance.OnSpawnZombieWave(SpawnManager.sceneID, currentWaveIndex);

        //显示当前是第几波
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowWaveInfo(currentWaveIndex, totalWaveCount);

        int waveZombieNumCount = 0;

        WaveInfo waveInfo = SpawnManager.waveData.zombieWaves[currentWaveIndex];

        if (unspawnZombies != null) unspawnZombies.Clear();
        unspawnZombies = new List<WaveZombie>();

        foreach (WaveZombie wave in waveInfo.zombieList) {
            WaveZombie newWave = new WaveZombie();
            newWave.zombieID = wave.zombieID;
            newWave.num = wave.num;
            unspawnZombies.Add(newWave);
            totalUnspawnZombieNum += wave.num;
            waveZombieNumCount += wave.num;
        }

        //根据waveZombieNumCount计算Burst，最大阈值是maxSpawnBurst
        int killTargetNum=(int)Mathf.Min(maxSpawnBurst, waveZombieNumCount*0.5f);
        BurstSpawn(killTargetNum);

        StartCoroutine(SpawnWaveZombie());
    }

    //检查新的波次信息
    protected virtual bool CheckNewWaveInfo () {
        if (isKillZombieMode) {
            if (TaskModule.Instance.SceneKills >= totalZombieNum) {
                return true;
            }
            if (currentWaveIndex == SpawnManager.waveData.zombieWaves.Count) {
                return true;
            }
        }

        if (currentWaveIndex == SpawnManager.waveData.zombieWaves.Count) {
            StartCoroutine(WaitForFinishScene());
            return true;
        }

        return false;
    }

    /// <summary>
    /// The first loop spawns until SpawnZombie clears spawning, the second waits for survivors to
    /// fall to minExistZombieNum, and then this coroutine starts the next wave.
    /// </summary>
    protected IEnumerator SpawnWaveZombie () {
        while (spawning) {
            yield return new WaitForSeconds(spawnCD);
            // Spawns while the alive count is at or below the cap, so up to one more than
            // maxExistZombieNum can be alive.
            if (maxExistZombieNum >= SpawnManager.CurrentAliveZombieNum) {
                SpawnZombie(SpawnManager.CloseAroundRandomPosition());
            }
        }
        while (SpawnManager.CurrentAliveZombieNum > minExistZombieNum) {
            //等待存活僵尸数量降低
            yield return null;
        }

        StartSpawnWave();
    }

    /// <summary>
    /// Clears spawning once the last zombie is taken, then picks a random remaining type. Each
    /// entry is equally likely whatever its count, and entries that reach zero are removed so later
    /// picks skip them.
    /// </summary>
    protected void SpawnZombie (Vector3 pos) {
        totalUnspawnZombieNum--;
        if (totalUnspawnZombieNum == 0) {
            //已经生成完全部僵尸
            spawning = false;
        }
        //选择生成僵尸的类别
        int index = UnityEngine.Random.Range(0, unspawnZombies.Count);
        WaveZombie wave = unspawnZombies[index];
        unspawnZombies[index].num--;
        if (unspawnZombies[index].num == 0) {
            unspawnZombies.RemoveAt(index);
        }

        spawnZombieImp.SpawnZombie(wave.zombieID, pos);
    }

    protected virtual void BurstSpawn (int num) {
        for (; num > 0; num--) {
            SpawnZombie(SpawnManager.GlobalRandomPosition());
        }
    }

    /// <summary>
    /// Waits two seconds, then sends OnFinishBattleScene to the BattleSceneManager object.
    /// </summary>
    private IEnumerator WaitForFinishScene () {
        yield return new WaitForSeconds(2);
        GameObject.Find("BattleSceneManager").SendMessage("OnFinishBattleScene");
    }

    /// <summary>
    /// Polls scene kills every 0.3 s and notifies KillZombieModeController once they reach
    /// totalZombieNum; it does nothing when the total is zero or less.
    /// </summary>
    public IEnumerator killZombieModeCompleteCheck () {
        if (totalZombieNum <= 0) {
            yield break;
        }

        while (TaskModule.Instance.SceneKills < totalZombieNum) {
            yield return new WaitForSeconds(0.3f);
        }
        if (TaskModule.Instance.SceneKills >= totalZombieNum) {
            //完成
            Debug.Log("~~~~~~~~~~~杀死所有的僵尸了");
            GameObject.Find("BattleSceneManager").GetComponent<KillZombieModeController>().OnKillAllZombie();
            yield break;
        }


    }


}
