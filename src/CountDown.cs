/*
 * Sends the "ChengGong" event once, about one second after Start (DOTween told to ignore time
 * scale), then removes itself. If the component is destroyed sooner, the event is sent at that
 * moment; the flag stops a second send.
 */
using UnityEngine;
using DG.Tweening;

public class CountDown : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("开始执行倒计时");
        DOVirtual.DelayedCall(1,()=> {
            Count();
        },true);
    }

    private bool counted;

    void Count()
    {
        if (counted) return;
        counted = true;
        Debug.Log("倒计时完成发送事件");
        EventManager.GetInstance.DispatchEvent("ChengGong");
        Destroy(this.gameObject.GetComponent<CountDown>());
    }

    private void OnDestroy()
    {
        Count();
    }

}
