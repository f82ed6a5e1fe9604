// Part of the Unity engine stand-in: the UnityEngine.UI namespace (named in a using line; nothing from it is used).
namespace UnityEngine.UI
{
    public partial class Graphic : UnityEngine.MonoBehaviour { }
}
