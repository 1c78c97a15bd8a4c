/*
 * Shows the YuanSheng view at a 640 by 1134 design size. It then places a native ad at a fixed
 * rectangle when SetLanguage.Instance.Language is true, and otherwise over image n2's size and
 * position.
 */
using FairyGUI;
using UnityEngine;

public class YuanSheng : BaseSprite
{
    public YuanSheng()
    {
        GRoot.inst.SetContentScaleFactor(640, 1134, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        createUIAsync("MainScene", "YuanSheng", uiComplete, false,"Sprite");

    }
    void uiComplete(object _data)
    {
        if (SetLanguage.Instance.Language)
        {
            Debug.Log("英文的原生广告");
            ADManager.Instance.NativeADAdapter("yuans", 614, 500, 10, 215, 640, 1136);
        }
        else
        {
            GImage img = mainView.GetChild("n2").asImage;
            float width = img.x;
            float height = img.y;
            ADManager.Instance.NativeADAdapter("yuans", (int)img.width, (int)img.height, (int)width, (int)height, 640, 1136);
        }
    }
}
