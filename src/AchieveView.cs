using UnityEngine;

/// <summary>
/// One achievement card of the IMGUI achievement panel: icon, name and description, stars for
/// its level, the diamond reward and either the progress bar or the finish date.
/// </summary>
public class AchieveView : ITouchSlidePanelView
{
    private Achievement achieve;
    private AchieveData data;
    private MenuLayoutPanel panel;

    public AchieveView(Achievement achieve, AchieveData data, MenuLayoutPanel panel)
    {
        this.achieve = achieve;
        this.data = data;
        this.panel = panel;
    }

    public float Width
    {
        get { return CsGUI.CX(701); }
    }

    public float Height
    {
        get { return CsGUI.CY(130); }
    }

    /// <summary>
    /// startX and startY come in screen pixels and are divided by the CsGUI rates, so every offset
    /// below is in the 701x130 card units that CRect works in.
    /// </summary>
    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float x = startX / CsGUI.XRate;
        float y = startY / CsGUI.YRate;
        GUI.DrawTexture(CsGUI.CRect(x, y, 701, 130), panel.texSingleAchieve);
        Texture icon = panel.GetAchieveIcon(achieve.Image);
        if (icon != null)
        {
            GUI.DrawTexture(CsGUI.CRect(x + 10, y + 10, 110, 110), icon);
        }
        GUI.Label(CsGUI.CRect(x + 135, y + 10, 400, 40), achieve.Name, panel.achieveStyle);
        GUI.Label(CsGUI.CRect(x + 135, y + 50, 400, 40), achieve.Des);
        // Each level gets one 30-unit star, laid left to right from x + 560, so level 3 covers 560
        // to 650.
        for (int i = 0; i < achieve.Level; i++)
        {
            GUI.DrawTexture(CsGUI.CRect(x + 560 + i * 30, y + 10, 30, 30), panel.texStar);
        }
        GUI.DrawTexture(CsGUI.CRect(x + 560, y + 50, 40, 40), panel.diamondIcon);
        GUI.Label(CsGUI.CRect(x + 605, y + 50, 90, 40), "X" + achieve.GainMoney);

        // A finished achievement shows its finish date, with the overlay drawn last over the whole
        // card, and shows no progress bar.
        if (data != null && data.State == TaskState.Finished)
        {
            GUI.Label(CsGUI.CRect(x + 135, y + 90, 315, 30), System.DateTime.Parse(data.FinishTime).ToString("yyyy-MM-dd"));
            GUI.DrawTexture(CsGUI.CRect(x, y, 701, 130), panel.texSingleAchieveOverlay);
            return;
        }
        // With no saved data the achievement counts as not started.
        int arg = data != null ? data.Arg : 0;
        // The bar is capped at full. 7 of 5 fills all 315 units, and 2 of 5 fills 126.
        float rate = Mathf.Clamp01((float)arg / (float)achieve.Value2);
        GUI.DrawTexture(CsGUI.CRect(x + 135, y + 95, 315, 20), panel.texProcessBar1);
        GUI.DrawTexture(CsGUI.CRect(x + 135, y + 95, 315 * rate, 20), panel.texProcessBar2);
        GUI.Label(CsGUI.CRect(x + 460, y + 90, 100, 30), arg + "/" + achieve.Value2);
    }
}
