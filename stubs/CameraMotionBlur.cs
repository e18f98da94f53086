// Stands in for the standard assets' CameraMotionBlur image effect: a renderer effect, nothing is drawn here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class CameraMotionBlur : MonoBehaviour
    {
    }
}
