using UnityEngine;

/// <summary>
/// Plain data component: an inspector-set ball count, default 5, with no behaviour.
/// </summary>
public class NoOfBalls : MonoBehaviour {                         
    public int noOfBalls = 5;               //user can specify number of balls
}
