/*
 * Each time it's enabled, spins the timeBG child through sixteen full one-second turns.
 */
using UnityEngine;
using DG.Tweening;
public class TimerCtrl : MonoBehaviour
{
    private void OnEnable()
    {
        transform.Find("timeBG").GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetLoops(16);
    }
}
