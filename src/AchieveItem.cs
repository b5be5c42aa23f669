/*
 * Sets an empty node list and the window name, then calls init.
 */
using Object = UnityEngine.Object;
namespace VelteLix;

public class AchieveItem : NUIInterface
{
    public AchieveItem()
    {
        _nodeNames = string.Empty;
        _windowName = "AchieveItem";
        init();
    }
}
