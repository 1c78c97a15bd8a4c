// Stand-in for MK Glow Free (MK.Glow.MKGlowFree): the camera glow effect as a component whose
// `enabled` the scripts switch (src/InGameController.cs); it draws nothing.
using UnityEngine;

namespace MK.Glow
{
    public class MKGlowFree : MonoBehaviour { }
}
