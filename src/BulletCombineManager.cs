/// <summary>
/// Batches the battle's bullets for drawing while a battle runs: started when the battle scene
/// starts and stopped when it ends. Drawing is the engine's part, so only the state is kept here.
/// </summary>
public class BulletCombineManager
{
    private static BulletCombineManager _instance;

    public static BulletCombineManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BulletCombineManager();
            }
            return _instance;
        }
    }

    public bool running { get; private set; }

    public void start()
    {
        running = true;
    }

    public void stop()
    {
        running = false;
    }
}
