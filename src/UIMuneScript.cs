/*
 * Plays the GlobalData audio on Awake and enables the endless-mode button only if PlayerStoreData
 * says it is unlocked.
 */
using UnityEngine;
public class UIMuneScript : MonoBehaviour
{
    public UIImageButton btnEnableState;
    GlobalPlayerInfo playerInfo;
    bool btnEnable;
    void Awake()
    {
        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        playerInfo.audio.Play();
        btnEnableState.isEnabled = PlayerStoreData.Instance.endlessModeUnlocked;
    }

    void Start()
    {
        btnEnable = PlayerStoreData.Instance.endlessModeUnlocked;
        btnEnableState.isEnabled = btnEnable;

        if (!btnEnable)
        {
            UISprite buttonsp = btnEnableState.GetComponentInChildren<UISprite>();
            // A locked button also gets the sprite "btn_button1_1" on its child.
            buttonsp.spriteName = "btn_button1_1";
        }
    }
}
