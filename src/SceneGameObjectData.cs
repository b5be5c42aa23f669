/*
 * Keeps its GameObject registered in SceneManager while active. Awake and OnEnable each make sure
 * a SaveData exists, flag it as not pooled and call addGo, while OnDisable and OnDestroy call
 * removeGo. On first activation Unity runs both Awake and OnEnable, so addGo is called twice then.
 */
using VelteLix;
using UnityEngine;

/// <summary>
/// 用于标识场景中需要切换显示的对象
/// </summary>
[AddComponentMenu("Game/Scene/SceneGameObjectData")]
public class SceneGameObjectData : MonoBehaviour
{
    public SceneGameObjectData()
    {
    }

    private void Awake()
    {
        SaveData sd = gameObject.GetComponent<SaveData>();
        if (sd == null)
        {
            sd = gameObject.AddComponent<SaveData>();
        }
        sd.fromGamePool = false;
        SceneManager.instance.addGo(gameObject);
    }

    private void OnEnable()
    {
        SaveData sd = gameObject.GetComponent<SaveData>();
        if (sd == null)
        {
            sd = gameObject.AddComponent<SaveData>();
        }
        sd.fromGamePool = false;
        SceneManager.instance.addGo(gameObject);
    }

    private void OnDisable()
    {
        SceneManager.instance.removeGo(gameObject);
    }

    private void OnDestroy()
    {
        SceneManager.instance.removeGo(gameObject);
    }
}
