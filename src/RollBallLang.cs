/*
 * Fills the scene's UI labels with strings looked up by key through Lang.S, then picks the title
 * logo sprite from Resources based on SetLanguage.Instance.Language.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollBallLang : MonoBehaviour
{
    public Text MSYC;
    public Text PF;
    public Text KSYX;
    public Text XZ;
    public Text ZZPF;
    public Text KS;
    public Text ZB;
    public Text SL;
    public Text MFCJ;
    public Text JXYX;
    public Text NDMZ;
    public Text JS;
    public Text JS1;

    void Awake()
    {
        Debug.Log("控制滚雪球语言");

        MSYC.text = Lang.S("MSYC");
        PF.text = Lang.S("PF");
        KSYX.text = Lang.S("KSYX");
        XZ.text = Lang.S("XZ");
        ZZPF.text = Lang.S("ZZPF");
        KS.text = Lang.S("KS");
        ZB.text = Lang.S("ZB");
        SL.text = Lang.S("SL");
        MFCJ.text = Lang.S("MFCJ");
        JXYX.text = Lang.S("JXYX");
        NDMZ.text = Lang.S("NDMZ");
        JS.text = Lang.S("JS");
        // JS1 reuses the "JS" key, so both labels always show the same string.
        JS1.text = Lang.S("JS");

        string title = "";
        
        if (SetLanguage.Instance.Language)
            title = "UI/title_001";
        else
            title = "UI/title_002";

        // The logo is found by a fixed child path; a true flag loads title_001, false loads
        // title_002.
        transform.Find("TitleUI/TitleLogo").GetComponent<Image>().sprite = Resources.Load<Sprite>(title);
    }
}
