// Stand-in for iTween (global): Hash and MoveBy, the one tween the scripts start (src/AxeHit/MovementScript.cs).
// MoveBy adds an iTween component to the target that moves it by "amount" (in its own space) over "time"
// seconds (default 1), linearly (the only "easetype" the scripts pass), once (then the component removes
// itself) or, with "looptype" pingPong, there and back for as long as the component lives. The scripts
// also look the component up to destroy it (src/AxeHit/AxeController.cs), which stops the tween.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, pingPong }
    public enum EaseType { linear }

    Vector3 amount;
    float time = 1f, percent;
    bool pingPong, back;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.amount = (Vector3)args["amount"];
        if (args.Contains("time")) t.time = System.Convert.ToSingle(args["time"]);
        t.pingPong = args["looptype"] is LoopType l && l == LoopType.pingPong;
    }

    void Update()
    {
        float from = percent;
        percent = Mathf.Min(1f, percent + Time.deltaTime / time);
        transform.Translate(amount * ((back ? -1f : 1f) * (percent - from)));
        if (percent < 1f) return;
        if (!pingPong) { Destroy(this); return; }
        percent = 0f;
        back = !back;
    }
}
