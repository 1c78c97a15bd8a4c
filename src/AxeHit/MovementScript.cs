using UnityEngine;

namespace AxeHit {

	/// <summary>
	/// Sways a board back and forth: on Start an iTween on the same object moves it by moveAmount
	/// over moveTime seconds and back, for as long as that iTween lives. AxeController destroys
	/// both when a board under this object shatters, unless dontDestroy is set.
	/// </summary>
	public class MovementScript : MonoBehaviour {

		public bool dontDestroy;
		public Vector3 moveAmount;
		public float moveTime = 1f;

		void Start () {
			iTween.MoveBy (gameObject, iTween.Hash ("amount", moveAmount, "time", moveTime, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		}
	}
}
