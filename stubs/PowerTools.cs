// Stand-in for the sprite animation package PowerTools, whose namespace Player_Controller names but
// uses nothing from: one empty type, so that the namespace exists. Not the package.
namespace PowerTools
{
    public class SpriteAnim : UnityEngine.MonoBehaviour { }
}
