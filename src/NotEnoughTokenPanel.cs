using UnityEngine;

/// <summary>
/// The popup that says there is not enough gold or diamond; its label is filled by the caller.
/// In battle the caller pauses the game for it, so closing it resumes the battle, as the purchase
/// panel does when it closes.
/// </summary>
public class NotEnoughTokenPanel : MonoBehaviour
{
    public UILabel NotTokenStr;

    void OnDestroy()
    {
        GameObject sceneManager = GameObject.Find("BattleSceneManager");
        if (sceneManager != null)
        {
            sceneManager.GetComponent<BattleSceneManager>().PauseGame(false, 0f);
        }
    }
}
