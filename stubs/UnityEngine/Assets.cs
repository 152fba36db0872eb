// Stand-in for the art assets that are only handed around (Material, Font); loaded ones are blank
// placeholders named after their path.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public sealed class Font : Object
    {
    }
}
