/*
 * Item wrapper with four fields whose background is a UISlicedSprite. It lists their names, then
 * calls init.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class ChooseSkillItem : NUIInterface
{
    public UISlicedSprite BG;
    public UILabel Name;
    public UISprite Icon;
    public UILabel Count;

    public ChooseSkillItem()
    {
        _nodeNames = "BG&Name&Icon&Count";
        _windowName = "ChooseSkillItem";
        init();
    }
}
