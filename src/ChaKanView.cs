/*
 * Window wrapper with five UI fields. The constructor lists their names with ampersands, sets the
 * window name, then calls init.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class ChaKanView : NUIInterface
{
	public UIPanel FillContainer;
	public UISprite BG;
	public UIPanel Container;
	public UILabel MessageText;
	public UISprite WindowBG;

    public ChaKanView()
    {
        _nodeNames = "FillContainer&BG&Container&MessageText&WindowBG";
        _windowName = "ChaKanView";
        init();
    }
}
