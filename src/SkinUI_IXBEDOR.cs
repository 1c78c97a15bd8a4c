using FairyGUI;
using UnityEngine;

/// <summary>
/// Skin shop of the maze game, one list item per skin. Skin n costs n * 100 diamonds; skin 0 is
/// always owned. "itemIndexIXBEDOR" + n holds a skin's state: 0 locked, 1 bought, 2 lent for the
/// day by the gift wheel (a new day takes it back). "SkinItemClickIXBEDOR" is the skin the ball
/// wears from the next level load on.
/// </summary>
public class SkinUI_IXBEDOR : BaseSprite
{
    private GList list;
    private Controller controller;
    private GComponent skinTipUI;
    private GComponent btn_unLock;
    private GTextField tex_diamondNum;
    private int listNumItems = GameManager_IXBEDOR.intSkinTotal;

    public SkinUI_IXBEDOR() : base()
    {
        createUIAsync("MainView_IXBEDOR", "SkinUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        PlayerPrefs.SetInt("itemIndexIXBEDOR0", 1);
        mainView.GetChild("btn_home").onClick.Add(btn_homeOnClick);
        tex_diamondNum = mainView.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();
        // Pages: 0 the list, 1 the unlock tip, 2 not enough diamonds.
        controller = mainView.GetController("c1");
        controller.selectedIndex = 0;
        skinTipUI = mainView.GetChild("skinTipUI").asCom;
        btn_unLock = skinTipUI.GetChild("btn_unLock").asCom;
        skinTipUI.GetChild("btn_close").onClick.Add(btn_closeOnClick);
        mainView.GetChild("NotEnoughTip").asCom.GetChild("btn_close").onClick.Add(btn_closeOnClick);
        list = mainView.GetChild("list").asList;
        list.itemRenderer = onItemRender;
        list.numItems = listNumItems;
        list.onClickItem.Add(onItemClick);
    }

    public GList GetList()
    {
        return list;
    }

    private void onItemRender(int index, GObject obj)
    {
        obj.name = "tb_" + index;
        (obj.asCom.GetChild("img") as GLoader).url = "ui://MainView_IXBEDOR/tb_" + index;
        obj.asCom.GetChild("tex_diamondNum").text = (index * 100).ToString();
        if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + index) == 0)
        {
            notHasIt(obj);
        }
        else
        {
            hasIt(obj);
        }
        obj.asCom.GetChild("img_gou").visible = index == PlayerPrefs.GetInt("SkinItemClickIXBEDOR", 0);
    }

    /// <summary>
    /// An owned or lent skin is put on; a locked one opens the unlock tip when the diamonds suffice,
    /// else the not-enough tip.
    /// </summary>
    private void onItemClick(EventContext context)
    {
        int index = list.GetChildIndex((GObject)context.data);
        int price = index * 100;
        if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + index) != 0)
        {
            UseSkin(index);
            return;
        }
        if (price <= PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0))
        {
            controller.selectedIndex = 1;
            skinTipUI.GetChild("tex_diamondNum").text = price.ToString();
            // Cleared first so the button buys only the skin of this click.
            btn_unLock.onClick.Clear();
            btn_unLock.onClick.Add(() => { UnLock(index, price, 1); });
        }
        else
        {
            controller.selectedIndex = 2;
        }
    }

    /// <summary>
    /// Lends the skin for the day (state 2) at the given price and puts it on.
    /// </summary>
    public void UnLockTempOnClick(int index, int price)
    {
        UnLock(index, price, 2);
    }

    private void UnLock(int index, int price, int state)
    {
        controller.selectedIndex = 0;
        PlayerPrefs.SetInt("DiamondNumIXBEDOR", PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0) - price);
        PlayerPrefs.SetInt("itemIndexIXBEDOR" + index, state);
        showDiamondTex();
        UseSkin(index);
    }

    private void UseSkin(int index)
    {
        SoundManager_IXBEDOR.PlayBtn();
        GameManager_IXBEDOR.itemClick = index;
        PlayerPrefs.SetInt("SkinItemClickIXBEDOR", index);
        list.numItems = listNumItems;
    }

    public void hasIt(GObject child)
    {
        child.asCom.GetChild("tex_hadIt").visible = true;
        child.asCom.GetChild("tex_diamondNum").visible = false;
    }

    public void notHasIt(GObject child)
    {
        child.asCom.GetChild("img_gou").visible = false;
        child.asCom.GetChild("tex_hadIt").visible = false;
        child.asCom.GetChild("tex_diamondNum").visible = true;
    }

    private void showDiamondTex()
    {
        tex_diamondNum.text = PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0).ToString();
    }

    private void btn_closeOnClick()
    {
        controller.selectedIndex = 0;
    }

    /// <summary>
    /// Back to the main menu, which reloads the level with the skin now worn.
    /// </summary>
    private void btn_homeOnClick()
    {
        SoundManager_IXBEDOR.PlayBtn();
        dispose();
        new MainUI_IXBEDOR();
    }
}
