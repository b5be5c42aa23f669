/*
 * Opens a pay-to-unlock panel: ShowNeedPayPanel routes the UnlockType to a builder, which
 * instantiates the shared panel prefab and sets up its PayForUnlockBasis component with the fixed
 * price in payCount. UnlockClass only pairs a type with a count.
 */
using UnityEngine;

public enum UnlockType{ 
    None,
    Endless,
    AssignScene
}

public class UnlockClass
{
    public UnlockType UnlockType;
    public int PayCount;
}

public class EndlessUnlock : MonoBehaviour {

    private const int payCount = 5;

    public void ShowNeedPayPanel(UnlockType unlockType)
    {
        PayForUnlock(unlockType);
    }

    private void PayForUnlock(UnlockType unlockType)
    {
        // UnlockType.None matches no case, so no panel is created.
        switch(unlockType)
        {
            case UnlockType.AssignScene:
                AssignSceneUnlockPanel();
                break;
            case UnlockType.Endless:
                EndLessUnlockPanel();
                break;
        }
    }

    private void EndLessUnlockPanel()
    {
        GameObject obj = CreatePanel();
        obj.GetComponent<PayForUnlockBasis>().ConvertToEndlessPanel(payCount);
    }

    private void AssignSceneUnlockPanel()
    {
        GameObject obj = CreatePanel();
        obj.GetComponent<PayForUnlockBasis>().ConvertToAssignPanel(payCount);
    }

    private GameObject CreatePanel()
    {
        GameObject prefab = Resources.Load("FunctionPanel/PayForUnlcokPanel") as GameObject;
        GameObject panel = Instantiate(prefab) as GameObject;
        panel.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        // Local position and scale are set after parenting, because assigning transform.parent
        // keeps the world placement and can leave other local values.
        panel.transform.localPosition = new Vector3(0, 0, -400);
        panel.transform.localScale = new Vector3(1, 1, 1);
        return panel;
    }
}
