// Stands in for UnityEngine.AssetBundle: a downloaded bundle, kept as a handle only.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
