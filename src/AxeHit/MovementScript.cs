using UnityEngine;

namespace AxeHit {

	/// <summary>
	/// Moves a board (AxeHit issue: behaviour to be written).
	/// </summary>
	public class MovementScript : MonoBehaviour {

		public bool dontDestroy;
	}
}
