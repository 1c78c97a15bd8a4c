/*
 * Shows one phone type's shard total and handles its exchange button, which needs at least
 * DUIHUAN_CHARDS (10) shards and shows a tip when there are fewer. Refresh re-reads the shared
 * item, so the text picks up totals added by later spins.
 */
using UnityEngine;
using FairyGUI;

public class SuperLuckyDuihuan : BaseComponent
{
    private GTextField title;
    private SuperLuckyItem item;
    public SuperLuckyDuihuan(GObject obj, SuperLuckyItemType itemType) : base(obj)
    {
        item = SuperLuckyData.inst.GetItem(itemType);
        comp.GetController("type").selectedIndex = itemType == SuperLuckyItemType.iPhone11Shards ? 0 : 1;
        title = GetChild("title").asTextField;
        GetChild("btnDuihuan").onClick.Set(onClickDuihuan);
        Refresh();
    }

    public void Refresh()
    {
        title.text = item.desc;
    }

    void onClickDuihuan()
    {
        if (item.amount < SuperLuckyData.DUIHUAN_CHARDS)
        {
            new TipFloatWin1("碎片不足！");
            return;
        }
    }
}
