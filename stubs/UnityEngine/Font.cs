// Stands in for UnityEngine.Font: a font asset (no glyphs; text is not drawn).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
