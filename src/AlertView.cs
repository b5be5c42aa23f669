/*
 * Window wrapper for a yes/no alert. It has seven UI fields, a name list joined with ampersands
 * that matches them, and the window name, then it calls init.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class AlertView : NUIInterface
{
	public UIPanel FillContainer;
	public UISprite BG;
	public UIPanel Container;
	public UILabel AlertText;
	public UIImageButton YesButton;
	public UISprite WindowBG;
	public UIImageButton NoButton;

    public AlertView()
    {
        _nodeNames = "FillContainer&BG&Container&AlertText&YesButton&WindowBG&NoButton";
        _windowName = "AlertView";
        init();
    }
}
