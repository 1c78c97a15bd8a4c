/*
 * Shows a reward popup and grants one of four prizes: a super bullet charge, a cooldown charge,
 * diamonds, or a randomly drawn player cube. Tapping the backdrop closes it. When
 * GameManager.freeCardUIran is below 4, the close resets it and opens the win screen half a second
 * later, unless CDTYPE is 13 or 14.
 */
using FairyGUI;
using UnityEngine;

public class GetGiftUI : MonoBehaviour {
    private GComponent mainCom;
    private GComponent btn_again;
    private GComponent btn_home;
    private GComponent getgiftBG;
    private Controller controller;
    public static GetGiftUI _Instance;

    private void Awake() {
        _Instance = this;
        // Sets a 640x1136 design resolution; the popup is sized to GRoot and follows GRoot's size
        // through the relation.
        GRoot.inst.SetContentScaleFactor(640, 1136);
        UIPackage.AddPackage("UI/MainView");
        mainCom = UIPackage.CreateObject("MainView", "GetGiftUI").asCom;
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        mainCom.SetSize(GRoot.inst.width, GRoot.inst.height);
        mainCom.AddRelation(GRoot.inst, RelationType.Size);
        controller = mainCom.GetController("c1");
        getgiftBG = mainCom.GetChild("GetGiftBG").asCom;
        getgiftBG.onClick.Add(closeGetgift);
    }

    public System.Collections.IEnumerator delayHide(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        hide();
    }

    /// <summary>
    /// The default of 10 means no prize was chosen, so one is drawn at random through
    /// DW.MathUtil.GetRandomInt.
    /// </summary>
    public void show(int indexs = 10) {
        Debug.Log("kkshow");
        ADManager.Instance.CloseAd("yuans");
        mainCom.visible = true;
        Debug.Log("kkindexs" + indexs);
        if (indexs == 10) {
            indexs = DW.MathUtil.GetRandomInt(0, 3);
        }

        showRanGift(indexs);
    }

    public void hide() {
        mainCom.visible = false;
    }

    public void dispose() {
        mainCom.Dispose();
    }


    public void closeGetgift() {
        hide();
        Debug.Log("kkclodseee");
        // Setting freeCardUIran to 10 makes later closes skip this block until something lowers it
        // below 4 again.
        if (GameManager.freeCardUIran < 4) {
            GameManager.freeCardUIran = 10;
            Debug.Log("kkGameManager.freeCardUIran" + GameManager.freeCardUIran);

            if (GameManager.CDTYPE == 13 || GameManager.CDTYPE == 14) {
                
            }
            else {
                StartCoroutine(WinShow());
            }
            
        }
    }

    private System.Collections.IEnumerator WinShow() {
        yield return new WaitForSeconds(0.5f);
        WinUI._Instance.show();
    }


    public void showRanGift(int indexs) {
        // Each index picks a controller page and an icon and grants its prize; indexes outside 0
        // to 3 change nothing.
        if (indexs == 0) {
            controller.selectedIndex = 0;
            (mainCom.GetChild("img1") as GLoader).url = UIPackage.GetItemURL("MainView", "tb_kapai2");
            GameUI._Instance.cdFull();
        }

        if (indexs == 1) {
            controller.selectedIndex = 0;
            (mainCom.GetChild("img1") as GLoader).url = UIPackage.GetItemURL("MainView", "tb_kapai1");
            GameUI._Instance.coolDownCdfull();
        }

        if (indexs == 2) {
            controller.selectedIndex = 1;
            (mainCom.GetChild("img2") as GLoader).url = UIPackage.GetItemURL("MainView", "tb_dzs");
            // The shown amount is the same amount that is added to the stored balance.
            mainCom.GetChild("tex_diamondNum").asTextField.text = (GameManager.winTotaldiamondNum * GameManager.diamondWatchVDNum) + "";

            PlayerPrefs.SetInt("diamondNum", PlayerPrefs.GetInt("diamondNum") +
                                             GameManager.winTotaldiamondNum * GameManager.diamondWatchVDNum);
            GameUI._Instance.showDiamondNum();
        }

        if (indexs == 3) {
            controller.selectedIndex = 2;
            // The drawn number names the icon tb_N and is stored in GameManager.itemClick before
            // chooseplayerCube applies the choice.
            int num = DW.MathUtil.GetRandomInt(1, 6);
            (mainCom.GetChild("img3") as GLoader).url = UIPackage.GetItemURL("MainView", "tb_" + num);
            GameManager.itemClick = num;
            GameManager.isChoosed = true;
            PlayerController._instance.chooseplayerCube();
        }
    }
}
