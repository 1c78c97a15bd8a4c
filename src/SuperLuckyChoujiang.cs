/*
 * Runs the lucky-draw spin. A free spin or a finished activity_video ad calls startChoujiang,
 * which picks a prize by weight and spins the button for 3 seconds while the item controller
 * follows its rotation. It then blinks the result and records it in SuperLuckyData. A prize with
 * an amount above zero opens a SuperLuckyAwardWin, and the onChoujiang callback lets the owner
 * refresh its counters. Ad readiness is polled every 2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using AxeHit;
using System.Collections.Generic;

public class SuperLuckyChoujiang : BaseComponent
{
    private Controller ctrlItem;
    private Controller ctrlState;
    private EventDelegate.Callback onChoujiang;
    private GObject btnChoujiang;
    private bool isFreeChance;
    private bool isAd;
    private float interval;
    private const float intervalMax = 1.0f;
    private const float duration = 3f;
    private int targetItemIndex;
    private int showTimeCount;
    private GTweener tw;
    /// <summary>
    /// Prize slots in controller order. The last gold entry has amount 0, so landing on it adds
    /// nothing to the totals and opens no award window.
    /// </summary>
    private List<SuperLuckyItem> items = new List<SuperLuckyItem>{
            new SuperLuckyItem(SuperLuckyItemType.iPhone11Shards,1),
            new SuperLuckyItem(SuperLuckyItemType.iPhone11Shards,0.5f),
            new SuperLuckyItem(SuperLuckyItemType.Gold,3000),
            new SuperLuckyItem(SuperLuckyItemType.Gold,2000),
            new SuperLuckyItem(SuperLuckyItemType.HuaweiP30proShards,0.5f),
            new SuperLuckyItem(SuperLuckyItemType.HuaweiP30proShards,1),
            new SuperLuckyItem(SuperLuckyItemType.Gold,1000),
            new SuperLuckyItem(SuperLuckyItemType.Gold)
        };
    public SuperLuckyChoujiang(GObject obj, EventDelegate.Callback onChoujiang) : base(obj)
    {
        this.onChoujiang = onChoujiang;
        btnChoujiang = GetChild("btnChoujiang");
        btnChoujiang.onClick.Set(onClickChoujiang);
        ctrlItem = comp.GetController("item");
        ctrlState = comp.GetController("state");
        refresh();
        // The check is skipped while an ad is known to be ready. A ready_fail event clears isAd,
        // and the checks resume.
        doLoop(2,(object c) => {
            if (!isAd)
                ADManager.Instance.IsAdReady("activity_video");
        });
        AddEventListener("activity_video_ready_success", activity_video_ready_success);
        AddEventListener("activity_video_ready_fail", activity_video_ready_fail);
        AddEventListener("activity_video_video_success", activity_video_video_success);
    }

    private void activity_video_ready_success(object c)
    {
        isAd = true;
    }
    private void activity_video_ready_fail(object c)
    {
        isAd = false;
    }
    private void activity_video_video_success(object c)
    {
        startChoujiang();
    }
    private void onAdPlayed(bool isFinished)
    {
        if (!isFinished)
        {
            return;
        }
        startChoujiang();
    }

    void onClickChoujiang()
    {
        UnityEngine.Debug.Log("点击抽奖按钮");
        if (isFreeChance)
            startChoujiang();
        else if (!isAd)
            new TipFloatWin("未加载到广告，请检查网络");
        else
        {
            ADManager.Instance.OpenAd("activity_video");
        } 
    }

    /// <summary>
    /// There are 10 daily chances and 8 of them are for ads, so a spin is free while more than 8
    /// remain: the first 2 spins of the day need no video. State 0 means chances are left and 1
    /// means none are; startChoujiang sets 2 during a spin.
    /// </summary>
    void refresh()
    {
        int left = SuperLuckyData.inst.chancesLeft;
        ctrlState.selectedIndex = left > 0 ? 0 : 1;
        ctrlItem.selectedIndex = 8;
        isFreeChance = left > SuperLuckyData.CHANCES_AD_PER_DAY;
    }

    /// <summary>
    /// Stops the rotation-driven loop, resets the button and shows the real result before the
    /// blinking starts.
    /// </summary>
    void onChangeItemEnd()
    {
        clearTimer(changeItem);
        btnChoujiang.rotation = 0;
        ctrlItem.selectedIndex = targetItemIndex;
        showTimeCount = 0;
        doOnce(0.5f, showTargetItem);
    }
    /// <summary>
    /// Ticks alternate between index 8 and the target. After six half-second ticks the target is
    /// showing, and the result is handed on one second later.
    /// </summary>
    void showTargetItem()
    {
        showTimeCount++;
        ctrlItem.selectedIndex = showTimeCount % 2 == 1 ? 8 : targetItemIndex;
        if (showTimeCount >= 6)
            doOnce(1.0f, onChoujiangFinished);
        else
            doOnce(0.5f, showTargetItem);
    }

    void onChoujiangFinished()
    {
        SuperLuckyItem item = items[targetItemIndex];
        SuperLuckyData.inst.DoChouJiang(item);
        if(item.amount>0)
        {
            UnityEngine.Debug.Log(item);
            MainManager.Instance.AdState = 0;
            new SuperLuckyAwardWin(item);
            
        }
        refresh();
        onChoujiang?.Invoke();
    }

    // 变化随机物
    void changeItem(object o = null)
    {
        // The target rotation is 80 plus the slot, and 80 % 8 is 0, so the final angle lands on
        // the chosen slot: slot 3 ends at 83, and 83 % 8 is 3.
        int ret = Mathf.RoundToInt(btnChoujiang.rotation) % 8;
        ctrlItem.selectedIndex = ret;
    }

    private void startChoujiang()
    {
       UnityEngine.Debug.Log("开始抽奖");




        // Weights per slot. A table is chosen by the smaller of the two shard totals: 0 or less
        // uses the first, up to 4 the second, up to 7 the third, and anything higher the fourth.
        int[] item1 = {50 ,0,0,0,0,50,0,0};
        int[] item2 = {15, 15,0,10,15,15,20,10};
        int[] item3 = {8,8,8,40,8,8,20,10};
        int[] item4 = { 3,3,28,40,3,3,10,10};
        int[] randomList = item1;
        float item1Num =  SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount;
        float item2Num = SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount;
        float minNum = Mathf.Min(item1Num,item2Num);
        if(minNum <=0)
        {
            randomList = item1;
        }
        else if(minNum <= 4)
        {
            randomList = item2;
        }
        else if(minNum <= 7)
        {
            randomList = item3;
        }
        else
        {
            randomList = item4;
        }


        // A shard total of 9 or more zeros that phone's two slots. The arrays are created fresh on
        // each call, so the change does not carry over.
        if (item1Num >= 9)
        {
            randomList[0] = 0;
            randomList[1] = 0;
        }
        if (item2Num >= 9)
        {
            randomList[4] = 0;
            randomList[5] = 0;
        }

        int totlerandom = 0;
        foreach (int i in randomList)
        {
            totlerandom += i;
        }

        // Weighted pick. With the second table (total 100), a roll of 32 passes the running sums
        // 15, 30 and 30 and stops at 40, which is slot 3. Slot 7 is the fallback if no slot
        // matches.
        int toRandom = UnityEngine.Random.Range(0, totlerandom);
        int liandom2 = 0;
        targetItemIndex = 7;
        for (int i = 0; i < randomList.Length; i++)
        {
            liandom2 +=   randomList[i];

            if (toRandom < liandom2)
            {
                targetItemIndex = i;
                break;
            }
        }


        ctrlState.selectedIndex = 2;

        int targetRotation =  80+ targetItemIndex;
        // The tween starts from the rotation that onChangeItemEnd reset to 0 after the previous
        // spin.
        tw = btnChoujiang.TweenRotate(targetRotation, duration).OnComplete(() =>
        {
            tw = null;
            onChangeItemEnd();
        });
        
        // Every 0.02 seconds, the item controller follows the spinning button.
        doLoopBegin(0.02f, changeItem);
        UnityEngine.Debug.Log("抽奖完成"+ targetItemIndex);




        
    }

    /// <summary>
    /// Also stops a spin tween that is still running.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        tw?.Kill();
        tw = null;
    }
}
