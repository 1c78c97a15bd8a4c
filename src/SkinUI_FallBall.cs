/*
 * Shows the skin shop: a seven-item list where owned skins can be selected and the others bought
 * with stored diamonds. Ownership is kept in the PlayerPrefs keys itemIndex0..itemIndex6 and
 * mirrored in ItemIndex. The selected skin is kept in GameManager.itemClick and the balance in
 * diamondNum. Controller c1 switches between the plain list (0), the unlock confirmation (1) and
 * the not-enough-diamonds tip (2). Rendering rebuilds each item's owned look and tick mark, and a
 * purchase updates the balance, ownership and the price the menu's red dot compares against.
 */
using DW;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SkinUI_FallBall : BaseSpriteFallBall
{
    public delegate void UnLockDelegate(int x, int y);
    

    private GComponent btn_nextLevel;
    private GComponent btn_home;
    public GList list;
    private GComponent skinTipUI;
    private GComponent notEnoughTip;
    private GComponent btn_unLock;
    private GComponent btn_close;
    private GComponent btn_close1;

    private Controller controller;
    /// <summary>
    /// ItemIndex holds one slot per list item, so listNumItems must not exceed its length of 7.
    /// </summary>
    public int listNumItems = 7;
    public int[] ItemIndex = new int[7];

    private GTextField Tex_nextlev;

    private GTextField tex_diamondNumm;

    public static SkinUI_FallBall _Instance;
    public void dispose()
    {

        mainCom.Dispose();
    }
    private void Awake()
    {
        Debug.Log(GIFT.COOLDOWNCD);
        Debug.Log(GIFT.SKIN == 2);
        _Instance = this;
        InitBaseUI("MainView", "SkinUI");
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        //添加事件
        btn_home = mainCom.GetChild("btn_home").asCom;
        btn_home.onClick.Add(btn_homeOnClick);
        skinTipUI = mainCom.GetChild("skinTipUI").asCom;
        notEnoughTip = mainCom.GetChild("NotEnoughTip").asCom;
        btn_unLock = skinTipUI.GetChild("btn_unLock").asCom;
        tex_diamondNumm = skinTipUI.GetChild("tex_diamondNum").asTextField;
        btn_close = skinTipUI.GetChild("btn_close").asCom;
        btn_close1 = notEnoughTip.GetChild("btn_close").asCom;
        
        btn_close.onClick.Add(btn_closeOnClick);
        btn_close1.onClick.Add(btn_closeOnClick);
        controller = mainCom.GetController("c1");
        controller.selectedIndex = 0;

        
        // Each Awake marks the first skin as owned, so it can be selected without buying it.
        PlayerPrefs.SetInt("itemIndex0", 1);

        list = mainCom.GetChild("list") as GList;
        list.onClickItem.Add(onItemClick);
    }

    /// <summary>
    /// Maps the clicked item's name back to its index; a name outside tb_0..tb_6 falls to index 0.
    /// An owned item becomes the selection, an affordable unowned one opens the unlock prompt, and
    /// an unaffordable unowned one opens the tip.
    /// </summary>
    private void onItemClick(EventContext context)
    {
        GameManager.isChoosed = true;
        int idx = 0 ;
        switch (((GComponent)context.data).name)
        {
            case "tb_0":
                idx = 0;
                break;
            case "tb_1":
                idx = 1;
                break;
            case "tb_2":
                idx = 2;
                break;
            case "tb_3":
                idx = 3;
                break;
            case "tb_4":
                idx = 4;
                break;
            case "tb_5":
                idx = 5;
                break;
            case "tb_6":
                idx = 6;
                break;
        }
        (list.GetChildAt(idx) as GComponent).visible = true;
        int dldNum = PlayerPrefs.GetInt("diamondNum");
        // The price is read back from the text that onItemRender writes; for example, item 3 shows
        // 1500. The renderer does not write the first item's text.
        int needDldNum = int.Parse(list.GetChildAt(idx).asCom.GetChild("tex_diamondNum").text);
        if (list.GetChildAt(idx).asCom.GetChild("tex_hadIt").asTextField.visible)
        {
            GameManager.itemClick = idx; hideAllimgGou();
            list.GetChildAt(idx).asCom.GetChild("img_gou").asImage.visible = true;
        }
        if (needDldNum <= dldNum && !list.GetChildAt(idx).asCom.GetChild("tex_hadIt").asTextField.visible)
        {
            
            controller.selectedIndex = 1;
            tex_diamondNumm.text = needDldNum.ToString();
            // Clearing first leaves a single unlock handler, so confirming buys only the item last
            // clicked. The lambda captures idx and the price at click time.
            btn_unLock.onClick.Clear();
            btn_unLock.onClick.Add(() => { btn_unLockOnClick(idx, needDldNum); });
        }
        // Ownership here comes from ItemIndex, which onItemRender and purchases keep in step with
        // the tex_hadIt label.
        if(needDldNum > dldNum && ItemIndex[idx] == 0)
        {
            controller.selectedIndex = 2;
        }
        Debug.Log("GameManager.itemClickeeeee" + GameManager.itemClick);
    }

    void Start()
    {
        list.itemRenderer = onItemRender;
        list.numItems = listNumItems;
    }

    /// <summary>
    /// Deducts the price and refreshes the HUD diamond count. It then stores ownership, advances
    /// the next-skin price, switches the item to its owned look and selects it.
    /// </summary>
    private void btn_unLockOnClick(int index, int tex_diamondNum)
    {//写钻石减少现在购买的这个皮肤的钻石
        controller.selectedIndex = 0;
        int dldNum = PlayerPrefs.GetInt("diamondNum") - tex_diamondNum;
        PlayerPrefs.SetInt("diamondNum", dldNum);
        GameUI._Instance.showDiamondNum();
        ItemIndex [index] = 1;
        PlayerPrefs.SetInt("itemIndex" + index.ToString(), 1);
        //写下个皮肤的钻石数量
        savenextSkinDiamond(index);
        hasIt(list.GetChildAt(index).asCom);
        GameManager.itemClick = index;
        hideAllimgGou();
        showChoosed();
        Debug.Log("GameManager.itemClick"+ GameManager.itemClick);
    }

    /// <summary>
    /// Stores the next item's displayed price as nextSkinDiamond; for example, buying item 2 stores
    /// item 3's 1500. Buying at index skinTotalNum - 1 or above leaves it unchanged.
    /// </summary>
    private void savenextSkinDiamond(int index)
    {
        if (index < GameManager.skinTotalNum -1)
        {
            int nextDiamond = int.Parse(list.GetChildAt(index + 1).asCom.GetChild("tex_diamondNum").text);
            PlayerPrefs.SetInt("nextSkinDiamond", nextDiamond);
            Debug.Log("nextSkinDiamond" + nextDiamond);
        }
    }

    /// <summary>
    /// FairyGUI calls this for each index when numItems is set. It names the item tb_N so
    /// onItemClick can recover the index, and loads the icon stored under that same name in the
    /// package.
    /// </summary>
    private void onItemRender(int indexs, GObject obj)
    {
        var name = "tb_" + indexs;
        obj.name = name;
        (obj.asCom.GetChild("img")as GLoader).url = UIPackage.GetItemURL("MainView", name);
        //获取第几个的名字
        GObject children = list.GetChildAt(indexs);
        //第一个不需要储存
        if (indexs > 0)
        {
            // Price grows by 500 per slot: item 1 costs 500 and item 6 costs 3000.
            children.asCom.GetChild("tex_diamondNum").text = (indexs * 500).ToString();
        }
        
        ItemIndex[indexs] = PlayerPrefs.GetInt("itemIndex" + indexs);
        if (ItemIndex[indexs] == 1)
        {
            hasIt(children);
        }
        else
        {
            notHasIt(children);
            
        }
        // Tick marks are cleared on every item and set again on the selected skin.
        hideAllimgGou();
        showChoosed();
    }

    public void hideAllimgGou()
    {
        for (int i = 0; i < listNumItems; i++)
        {
            list.GetChildAt(i).asCom.GetChild("img_gou").asImage.visible = false;
        }
    }

    public void showChoosed()
    {
        // GameManager.itemClick holds the index of the selected skin.
        list.GetChildAt(GameManager.itemClick).asCom.GetChild("img_gou").asImage.visible = true;
    }

    /// <summary>
    /// Owned look: shows the owned label and white frame and hides the price, diamond icon and dark
    /// frame. onItemClick treats the tex_hadIt visibility as ownership. The tick is cleared here
    /// and set separately by showChoosed.
    /// </summary>
    public void hasIt(GObject child)
    {
        child.asCom.GetChild("img_gou").asImage.visible = false;
        child.asCom.GetChild("tex_hadIt").asTextField.visible = true;
        child.asCom.GetChild("img_baiKuang").asImage.visible = true;
        child.asCom.GetChild("tex_diamondNum").asTextField.visible = false;
        child.asCom.GetChild("img_diamond").asImage.visible = false;
        child.asCom.GetChild("img_heiKuang").asImage.visible = false;
    }

    public void notHasIt(GObject child)
    {
        child.asCom.GetChild("img_gou").asImage.visible = false;
        child.asCom.GetChild("tex_hadIt").asTextField.visible = false;
        child.asCom.GetChild("img_baiKuang").asImage.visible = false;
        child.asCom.GetChild("tex_diamondNum").asTextField.visible = true;
        child.asCom.GetChild("img_diamond").asImage.visible = true;
        child.asCom.GetChild("img_heiKuang").asImage.visible = true;
       
    }
    

    /// <summary>
    /// Closes the shop and calls PlayerController.ReActiveStart on the first PlayerController
    /// found.
    /// </summary>
    private void btn_homeOnClick()
    {
        hide();
        Debug.Log("GameManager.itemClick" + GameManager.itemClick);
        GameObject.FindObjectOfType<PlayerController>().ReActiveStart();
    }

    private void btn_closeOnClick()
    {
        controller.selectedIndex = 0;
    }

  

    /// <summary>
    /// Re-rendering on every show picks up ownership and balance changes made since the last visit.
    /// </summary>
    public new void show()
    {
        base.show();
        list.itemRenderer = onItemRender;
        list.numItems = listNumItems;
        ADManager.Instance.OpenAd("banner");
    }
    /// <summary>
    /// Refreshes the menu's red dot, because purchases may have changed the balance.
    /// </summary>
    public new void hide()
    {
        base.hide();
        MainUI_FallBall._Instance.isShowSkinHongDian();
    }
}
