/*
 * Window wrapper with ten UI fields, mostly labels paired by name, such as Exp and ExpLabel.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class BarrierResultView : NUIInterface
{
    public UIPanel FillContainer;
    public UISprite BG;
    public UILabel Exp;
    public UILabel ExpLabel;
    public UILabel Money;
    public UILabel MoneyLabel;
    public UISprite StarLevelImage;
    public UILabel Title;
    public UILabel TitleLabel;
    public UISprite AnimationImage;

    public BarrierResultView()
    {
        // The ten names appear in the same order as the fields above and are separated by
        // ampersands.
        _nodeNames = "FillContainer&BG&Exp&ExpLabel&Money&MoneyLabel&StarLevelImage&Title&TitleLabel&AnimationImage";
        _windowName = "BarrierResultView";
        init();
    }
}
