// Stand-in for iTween (global): only the component type, which the scripts look up and destroy
// (src/AxeHit/AxeController.cs); it tweens nothing.
using UnityEngine;

public class iTween : MonoBehaviour { }
