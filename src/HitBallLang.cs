/*
 * Swaps sprites on child UI images for ones loaded from the EN resources folder, once at Start and
 * only when SetLanguage.Instance.Language is true; otherwise the scene's own sprites stay. Each
 * string field is a path under this transform that transform.Find resolves. A guard before each
 * assignment skips paths that don't resolve. Three images are then resized to their new sprite's
 * native size, and one Text gets its label rebuilt from Lang strings.
 */
using UnityEngine;
using UnityEngine.UI;
public class HitBallLang : MonoBehaviour {
    /// <summary>
    /// Paths are relative to this transform and must match the hierarchy names exactly. If a node
    /// is renamed, its entry silently does nothing.
    /// </summary>
    string logo = "MenuPanel/Title";
    string wz_djfspd = "MenuPanel/Play/image";
    string skinBtn = "MenuPanel/skinBtn";
    string bt_cgcg = "WinPanel/Image";
    /// <summary>
    /// The space and parentheses in "Image (1)" are part of the node name.
    /// </summary>
    string btn_wz_xyg =  "WinPanel/nextLevel/Image (1)";
    string wz_fhzy =   "WinPanel/homeBtn111";
    string bt_cgsb = "LosePanel/Image" ;
    string btn_wz_zwyc =  "LosePanel/btnRetry/Image";
    /// <summary>
    /// This node is separate from wz_fhzy, but it is given the same EN/wz_fhzy sprite.
    /// </summary>
    string wz_fhzy1=  "LosePanel/homeBtn123";
    string wz_pf =  "skinPanel/bg/title";
    string wz_mfsy =  "skinPanel/bg/btnUse/Image";
    string fh_01 = "HUD/TimerPanel/ReviveBtn/Image";
    string btn_skip = "HUD/TimerPanel/Passbtn";
    string wz_zhyb = "HUD/BossLevel";
    string wz_gxhdkjdj = "HUD/propPanel/Image";
    string wz_mfhd =  "HUD/propPanel/videoBtn/Image/Image";
    /// <summary>
    /// This node is separate from btn_skip, but it is given the same EN/btn_skip sprite.
    /// </summary>
    string btn_skip1 = "HUD/propPanel/skipBtn";
    string wz_spjs =  "skinPanel/bg/btnVideo/Image";
    string yxkj = "HUD/propPanel/skinRoot/Text";
    // Use this for initialization
    void Start () {
        // Nothing here restores the original sprites, so the swap lasts for the life of these
        // objects.
        if (SetLanguage.Instance.Language)
        {
            // Resources.Load returns null when no sprite exists at the path, which would leave
            // this Image without a sprite.
            if (transform.Find(logo)) transform.Find(logo).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/logo");
            if (transform.Find(wz_djfspd)) transform.Find(wz_djfspd).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_djfspd");
            if (transform.Find(skinBtn)) transform.Find(skinBtn).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/btnSkin");
            if (transform.Find(bt_cgcg)) transform.Find(bt_cgcg).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/bt_cgcg");
            if (transform.Find(btn_wz_xyg)) transform.Find(btn_wz_xyg).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/btn_wz_xyg");
            if (transform.Find(wz_fhzy)) transform.Find(wz_fhzy).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_fhzy");
            if (transform.Find(bt_cgsb)) transform.Find(bt_cgsb).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/bt_cgsb");
            if (transform.Find(btn_wz_zwyc)) transform.Find(btn_wz_zwyc).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/btn_wz_zwyc");
            if (transform.Find(wz_fhzy1)) transform.Find(wz_fhzy1).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_fhzy");
            if (transform.Find(wz_pf)) transform.Find(wz_pf).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/skin");
            if (transform.Find(wz_mfsy)) transform.Find(wz_mfsy).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_mfsy");
            // Resizes the RectTransform to the pixel size of the sprite just assigned, so the new
            // artwork isn't stretched to the old rectangle.
            transform.Find(wz_mfsy).GetComponent<Image>().SetNativeSize();
            if (transform.Find(fh_01)) transform.Find(fh_01).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/fh_01");
            if (transform.Find(btn_skip)) transform.Find(btn_skip).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/btn_skip");
            if (transform.Find(wz_zhyb)) transform.Find(wz_zhyb).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_zhyb");
            transform.Find(wz_zhyb).GetComponent<Image>().SetNativeSize();
            if (transform.Find(wz_gxhdkjdj)) transform.Find(wz_gxhdkjdj).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_gxhdkjdj");
            transform.Find(wz_gxhdkjdj).GetComponent<Image>().SetNativeSize();
            if (transform.Find(wz_mfhd)) transform.Find(wz_mfhd).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_mfhd");
            if (transform.Find(btn_skip1)) transform.Find(btn_skip1).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/btn_skip");
            if (transform.Find(wz_spjs)) transform.Find(wz_spjs).GetComponent<Image>().sprite = Resources.Load<Sprite>("EN/wz_spjs");
            // This target is a Text, not an Image. The label is Lang.S("YXKJ"), then "+10", then
            // Lang.S("Q"). For example, returns "A" and "B" give "A+10B".
            if (transform.Find(yxkj)) transform.Find(yxkj).GetComponent<Text>().text = Lang.S("YXKJ") + "+10"+ Lang.S("Q");
        }
    }
    // Update is called once per frame
    void Update () {

    }
}
