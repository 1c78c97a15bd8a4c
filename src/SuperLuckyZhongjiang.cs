/*
 * Scrolls a ticker of exchange notices. Two text fields move left one unit every 0.02 seconds.
 * When the leading one has fully left the view, the two swap roles and that field is refilled with
 * the next name from the lucky/names text asset and a random phone type, placed 200 units after
 * the other.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class SuperLuckyZhongjiang : BaseComponent
{
    private GTextField info1;
    private GTextField info2;
    private GTextField infoLeft;
    private GTextField infoRight;

    private int nameIndex;
    private List<string> names = new List<string>();
    private SuperLuckyItemType[] itemTypes = new SuperLuckyItemType[] { SuperLuckyItemType.iPhone11Shards, SuperLuckyItemType.HuaweiP30proShards };
    private const int DISTANCE = 200;
    public SuperLuckyZhongjiang(GObject obj) : base(obj)
    {
        // The asset is comma separated, and quotes and whitespace are trimmed from each name.
        string[] arr = Resources.Load<TextAsset>("lucky/names").text.Split(',');
        foreach (string str in arr)
        {
            names.Add(str.Trim('"', ' ', '\t', '\n', '\r'));
        }

        info1 = GetChild("info1").asTextField;
        info1.text = "";
        info2 = GetChild("info2").asTextField;
        info2.text = "";
        infoLeft = info1;
        infoRight = info2;
        newInfo(infoLeft);
        newInfo(infoRight, infoLeft);

        doLoopBegin(0.02f, move);
    }

    void newInfo(GTextField info, GTextField follow = null)
    {
        SuperLuckyItemType type = itemTypes[Random.Range(0, itemTypes.Length)];
        info.text = string.Format("用户{0}成功兑换{1}", names[nameIndex], SuperLuckyItem.Name(type));
        nameIndex += 1;
        // After the last name, the list starts again from the first.
        if (nameIndex >= names.Count) nameIndex = 0;
        if (follow != null)
        {
            info.x = follow.x + follow.width + DISTANCE;
        }
        // A field never starts inside the view: with no follow, or when the follow is far to the
        // left, it is placed at the right edge.
        if (info.x < comp.width)
        {
            info.x = comp.width;
        }
    }

    void move()
    {
        infoLeft.x -= 1;
        infoRight.x -= 1;
        // An x below minus the field's width means the text is entirely off the left edge.
        if (infoLeft.x < -infoLeft.width)
        {
            GTextField tmp = infoLeft;
            infoLeft = infoRight;
            infoRight = tmp;
            newInfo(infoRight, infoLeft);
        }
    }
}
