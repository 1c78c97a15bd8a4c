// Stand-in for EasyTouch (global): only the component type, which the scripts add to an object
// (src/GameManager_IXBEDOR.cs); touches reach the scripts through UnityEngine.Input instead.
using UnityEngine;

public class EasyTouch : MonoBehaviour { }
