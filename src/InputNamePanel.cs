using UnityEngine;

/// <summary>
/// IMGUI popup that asks for the player's name; Sure keeps it in the save, Cancel closes it.
/// </summary>
public class InputNamePanel : MonoBehaviour
{
    private Rect area;
    private bool shown;
    private string input = string.Empty;

    public void Popup(Rect area)
    {
        this.area = area;
        // The field starts from the saved name, so pressing Sure without typing keeps the name
        // unchanged.
        input = PlayerStoreData.Instance.playerName;
        shown = true;
    }

    void OnGUI()
    {
        if (!shown)
        {
            return;
        }
        // Negative depth keeps the popup above IMGUI drawn at a higher depth.
        GUI.depth = -10;
        // Every rect is a fraction of area, so the popup scales with the rect given to Popup.
        input = GUI.TextField(new Rect(area.x + area.width * 0.1f, area.y + area.height * 0.3f, area.width * 0.8f, area.height * 0.2f), input);
        if (GUI.Button(new Rect(area.x + area.width * 0.1f, area.y + area.height * 0.65f, area.width * 0.35f, area.height * 0.25f), StaticGameScripts.GetSceneScript("MainMenu").GetScript("Sure")))
        {
            PlayerStoreData.Instance.playerName = input;
            PlayerStoreData.Instance.SaveData();
            shown = false;
        }
        if (GUI.Button(new Rect(area.x + area.width * 0.55f, area.y + area.height * 0.65f, area.width * 0.35f, area.height * 0.25f), StaticGameScripts.GetSceneScript("MainMenu").GetScript("Cancel")))
        {
            shown = false;
        }
    }
}
