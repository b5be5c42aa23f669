/*
 * Window wrapper with five UI component fields. The constructor joins their names with ampersands,
 * sets the window name, and calls init last.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class AlertMovieChatView : NUIInterface
{
	public UIPanel FillContainer;
	public UISprite BG;
	public UIPanel PlayPanel;
	public UITexture PlayBG;
	public UILabel AlertText;

    public AlertMovieChatView()
    {
        _nodeNames = "FillContainer&BG&PlayPanel&PlayBG&AlertText";
        _windowName = "AlertMovieChatView";
        init();
    }
}
