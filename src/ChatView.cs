/*
 * Window wrapper with sixteen UI fields: friend and chat buttons, a UIGrid with its panel and
 * scroll bar, a UIInput with a send button, and a head sprite with labels for user details. The
 * constructor lists the sixteen names in field order, sets the window name and calls init.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class ChatView : NUIInterface
{
    public UIPanel FillContainer;
    public UIImageButton AddFriendButton;
    public UIImageButton ChatGeRenButton;
    public UIImageButton ChatShiJieButton;
    public UIImageButton ChatXiTongButton;
    public UIPanel GridList;
    public UIGrid Grid;
    public UIScrollBar GridListScrollBar;
    public UIInput Input;
    public UIImageButton SendButton;
    public UIImageButton CloseButton;
    public UISprite HeadImg;
    public UILabel UserLevel;
    public UILabel UserQianMing;
    public UILabel UserName;
    public UISprite ViewBG;

    public ChatView()
    {
        _nodeNames = "FillContainer&AddFriendButton&ChatGeRenButton&ChatShiJieButton&ChatXiTongButton&GridList&Grid&GridListScrollBar&Input&SendButton&CloseButton&HeadImg&UserLevel&UserQianMing&UserName&ViewBG";
        _windowName = "ChatView";
        init();
    }
}
