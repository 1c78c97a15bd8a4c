/*
 * Each test seeds PlayerPrefs where saved state matters and boots the host player, unless the test
 * needs the network date to be unknown. It then builds a red-packet, wheel, sign-in or tip window
 * by constructing it and drives it with Host.Commands clicks and SDK event names. Engine.Seconds
 * advances time so that timed closes, spins and the panel's date check can run. Results are read
 * back from saved prefs, from MainManager's gold and cash, and from FairyGUI objects found by
 * slash paths that start at a layer such as Top, Guide or Window.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Red packets, lucky wheel, sign-in, gold and cash, tips. The hub's network-time probe answers with
    // today's date, which lies outside the campaign window: the panel removes itself, so the envelopes,
    // the wheel and the sign-in are opened as their callers open them (the panel's taps, the games' calls).
    public class RedpacketTests
    {
        /// <summary>
        /// Resolves a slash path of a layer name and then child names to a FairyGUI object through
        /// the host's lookup; Text and Page below read through it.
        /// </summary>
        static GObject Ui(string path) => Host.Commands.FindUi(path);
        static string Text(string path) => Ui(path).text;
        /// <summary>
        /// Reads the selected index of a named controller, which is how these windows switch visual
        /// states (for example "state" moving to 1 once an envelope has paid).
        /// </summary>
        static int Page(string path, string controller) => Ui(path).asCom.GetController(controller).selectedIndex;
        /// <summary>
        /// Counts only direct children of the layer whose name matches exactly, so a 0 confirms a
        /// window or tip has been removed rather than merely hidden.
        /// </summary>
        static int Count(string layer, string name)
        {
            var com = Ui(layer).asCom;
            int n = 0;
            for (int i = 0; i < com.numChildren; i++) if (com.GetChildAt(i).name == name) n++;
            return n;
        }

        [Fact]
        public void Panel_shows_todays_envelopes_and_removes_itself_once_the_network_date_is_outside_the_campaign() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            var panel = new HongbaoMainUI();
            // With nothing seeded, the panel shows five free envelopes for today; n4 stays hidden
            // until the buff video reports ready, and n3, the sign-in entry, is hidden as well.
            Assert.Equal("今日剩余:5次", panel.mainView.GetChild("n4").asCom.GetChild("n8").text);
            Assert.False(panel.mainView.GetChild("n4").visible);
            Assert.False(panel.mainView.GetChild("n3").visible);
            Host.Commands.Sdk("buff_mfzs_ready_success");
            Assert.True(panel.mainView.GetChild("n4").visible);

            // Both hasDispose and a null mainView are checked, because the disposed panel drops
            // its view.
            Engine.Seconds(2f);
            Assert.True(panel.hasDispose);
            Assert.Null(panel.mainView);
        });

        [Fact]
        public void Inside_the_campaign_a_later_network_day_renews_the_five_free_envelopes_and_the_sign_in_shows_until_day_seven() => Sandbox.Run(() =>
        {
            // The prefs must be written before Boot so that the panel reads them: no free
            // envelopes left, the last one opened on the 19th, and six days signed.
            PlayerPrefs.SetInt("MainRed", 0);
            PlayerPrefs.SetString("OpenRedSucceed", new DateTime(2019, 12, 19).ToString());
            PlayerPrefs.SetInt("SignDayNum", 6);
            Host.Player.Boot();
            // The network's date, set by the test inside the campaign; the probe keeps the first date it has.
            typeof(PayManager).GetField("datetimeStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DateTime(2019, 12, 20).AddSeconds(-Time.time));
            PayManager.hasDetectDateTime = true;
            var panel = new HongbaoMainUI();
            Host.Commands.Sdk("buff_mfzs_ready_success");
            // After the check runs, the 20th is later than the saved 19th, so MainRed is reset
            // from 0 to 5 and OpenRedSucceed is cleared; 6 signed days is fewer than 7, so the
            // sign-in entry shows.
            Engine.Seconds(2.1f);
            Assert.False(panel.hasDispose);
            Assert.Equal((5, ""), (PlayerPrefs.GetInt("MainRed"), PlayerPrefs.GetString("OpenRedSucceed")));
            Assert.Equal("今日剩余:5次", panel.mainView.GetChild("n4").asCom.GetChild("n8").text);
            Assert.True(panel.mainView.GetChild("n3").visible);

            // Opened today: no renewal; seven days signed: no sign-in entry.
            PlayerPrefs.SetInt("MainRed", 0);
            // Now the saved day equals the network day, so the next check leaves MainRed at 0, and
            // SignDayNum 7 hides n3.
            PlayerPrefs.SetString("OpenRedSucceed", new DateTime(2019, 12, 20).ToString());
            PlayerPrefs.SetInt("SignDayNum", 7);
            Engine.Seconds(2f);
            Assert.Equal(0, PlayerPrefs.GetInt("MainRed"));
            Assert.False(panel.mainView.GetChild("n3").visible);
        });

        [Fact]
        public void Free_envelope_pays_4000_gold_for_its_video_and_uses_one_of_todays_free_envelopes() => Sandbox.Run(() =>
        {
            // One free envelope is left for today, so this video consumes the last one.
            PlayerPrefs.SetInt("MainRed", 1);
            Host.Player.Boot();
            var panel = new HongbaoMainUI();
            new HongbaoCoinFreeWin();
            // 4000 gold is shown as about 0.04 yuan: gold converts to cash at 100000 per yuan, cut
            // to cents.
            Assert.Equal("[img]ui://Hongbao/tb_coin/[/img]4000", Text("Top/HongbaoCoinUI/win/amount"));
            Assert.Equal("(约0.04元)", Text("Top/HongbaoCoinUI/win/cash"));
            // Clicking the envelope only requests the video, so no gold is paid until the video
            // reports success.
            Host.Commands.Click("Top/HongbaoCoinUI/win");
            Assert.Equal(0, MainManager.Instance.MainGold);

            // Success pays 4000 gold, drops MainRed from 1 to 0 and stores today's network date.
            // The tip is 50 minus the cash value of gold plus cash: 50 − 0.04 = 49.96.
            Host.Commands.Sdk("buff_mfzs_video_success");
            Assert.Equal(4000, MainManager.Instance.MainGold);
            Assert.Equal(0, PlayerPrefs.GetInt("MainRed"));
            PayManager.TryGetTimeToday(out var today);
            Assert.Equal(today.ToString(), PlayerPrefs.GetString("OpenRedSucceed"));
            Assert.Equal(1, Page("Top/HongbaoCoinUI/win", "state"));
            Assert.Equal("距离提现还差：49.96元", Text("Top/HongbaoCoinUI/win/tip"));
            Assert.Equal(1, panel.mainView.GetChild("n4").asCom.GetController("zhuangtai").selectedIndex);

            // In state 1, a click closes the window, and half a second later it has left the Top
            // layer.
            Host.Commands.Click("Top/HongbaoCoinUI/win");
            Engine.Seconds(0.5f);
            Assert.Equal(0, Count("Top", "HongbaoCoinUI"));

            // Used up: another envelope still pays, the count stays at zero.
            new HongbaoCoinFreeWin();
            // A failed video shows its tip in the Guide layer and pays nothing; the success after
            // it pays 4000 more (8000), while MainRed stays at 0.
            Host.Commands.Sdk("buff_mfzs_video_fail");
            Assert.Equal("视频播放失败，请检查网络", Text("Guide/Tip(1)/n3/title"));
            Host.Commands.Sdk("buff_mfzs_video_success");
            Assert.Equal(8000, MainManager.Instance.MainGold);
            Assert.Equal(0, PlayerPrefs.GetInt("MainRed"));
        });

        [Fact]
        public void New_player_envelope_pops_when_its_video_is_ready_credits_its_cash_and_is_offered_once() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            new HongbaoMainUI();
            // The new-player envelope pops on its own about a second after its video is ready,
            // showing its title before paying.
            Host.Commands.Sdk("box_open_ready_success");
            Engine.Seconds(1.1f);
            Assert.Equal("新人红包", Text("Top/HongbaoCashUI/win/info"));
            // Success credits 1.26 cash, so the tip reads 50 − 1.26 = 48.74.
            Host.Commands.Sdk("box_open_video_success");
            Assert.Equal(1.26f, MainManager.Instance.MainCash);
            Assert.Equal("1.26[size=30]元[/size]", Text("Top/HongbaoCashUI/win/info"));
            Assert.Equal("距离提现还差：48.74元", Text("Top/HongbaoCashUI/win/tip"));
            // Closing records OpenTimeRed = 1, which is what stops the second panel below from
            // offering the envelope again or paying its cash twice.
            Host.Commands.Click("Top/HongbaoCashUI/btnClose");
            Assert.Equal(1, PlayerPrefs.GetInt("OpenTimeRed"));
            Engine.Seconds(0.5f);

            new HongbaoMainUI();
            Host.Commands.Sdk("box_open_ready_success");
            Engine.Seconds(1.5f);
            Assert.Equal(0, Count("Top", "HongbaoCashUI"));
            Assert.Equal(1.26f, MainManager.Instance.MainCash);
        });

        [Fact]
        public void Stage_envelopes_credit_their_amount_doubled_or_paid_by_their_video() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            var closed = new List<bool>();
            // A coin stage envelope pays its amount at once (1500), and its video adds the same
            // again (3000); the close callback then receives true.
            new HongbaoCoinStageWin(1500, closed.Add);
            Assert.Equal(1500, MainManager.Instance.MainGold);
            Assert.Equal("观看视频双倍领取", Text("Top/HongbaoCoinUI/win/tip"));
            Host.Commands.Sdk("js_new_video_success");
            Assert.Equal(3000, MainManager.Instance.MainGold);
            Assert.Equal("[img]ui://Hongbao/tb_coin/[/img]3000", Text("Top/HongbaoCoinUI/win/amount"));
            Host.Commands.Click("Top/HongbaoCoinUI/btnClose");
            Assert.Equal(new[] { true }, closed);
            Engine.Seconds(0.5f);

            // A cash stage envelope pays only through its video, so closing without one passes
            // false to the callback and leaves cash at 0.
            new HongbaoCashStageWin(0.5f, closed.Add);
            Assert.Equal("观看视频开启红包", Text("Top/HongbaoCashUI/win/tip"));
            Host.Commands.Click("Top/HongbaoCashUI/btnClose");
            Assert.Equal(new[] { true, false }, closed);
            Assert.Equal(0f, MainManager.Instance.MainCash);
            Engine.Seconds(0.5f);

            new HongbaoCashStageWin(0.5f, closed.Add);
            // The level-continue video credits the 0.5 and shows it with two decimals.
            Host.Commands.Sdk("level_continue_video_success");
            Assert.Equal(0.5f, MainManager.Instance.MainCash);
            Assert.Equal("0.50[size=30]元[/size]", Text("Top/HongbaoCashUI/win/info"));
        });

        [Fact]
        public void Hub_unlock_video_opens_the_unlock_game_envelope_with_20000_gold() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            // No window is constructed here: the hub's unlock video alone opens the coin envelope
            // in its paid state (1) with type 2; 20000 gold is shown as 0.20 yuan.
            Host.Commands.Sdk("award_video_video_success");
            Assert.Equal(20000, MainManager.Instance.MainGold);
            Assert.Equal(1, Page("Top/HongbaoCoinUI/win", "state"));
            Assert.Equal(2, Page("Top/HongbaoCoinUI/win", "type"));
            Assert.Equal("(约0.20元)", Text("Top/HongbaoCoinUI/win/cash"));
            Host.Commands.Click("Top/HongbaoCoinUI/win");
            Engine.Seconds(0.5f);
            Assert.Equal(0, Count("Top", "HongbaoCoinUI"));
        });

        /// <summary>
        /// Reads the in-memory amount of one item from the wheel data singleton.
        /// </summary>
        static float Shards(SuperLuckyItemType type) => SuperLuckyData.inst.GetItem(type).amount;

        [Fact]
        public void Wheel_free_spin_pays_a_prize_counts_the_chance_and_shows_left_times_ticker_and_exchange() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            new SuperLuckyWin();
            const string lucky = "Top/SuperLuckyWinUI/win/lucky/";
            // A fresh day gives two free spins out of ten; the winners ticker scrolls left, so its
            // first line's x shrinks over a second.
            Assert.Equal("剩余免费抽奖次数：2", Text(lucky + "leftTimes/info"));
            Assert.Equal(8, Page(lucky + "choujiang", "item"));
            Assert.StartsWith("用户张**成功兑换", Text(lucky + "zhongjiang/info1"));
            Assert.StartsWith("用户李**成功兑换", Text(lucky + "zhongjiang/info2"));
            float x = Ui(lucky + "zhongjiang/info1").x;
            Engine.Seconds(1f);
            Assert.True(Ui(lucky + "zhongjiang/info1").x < x);

            // With no shards, exchanging only shows a float tip in Top.
            Host.Commands.Click(lucky + "duihuan1/btnDuihuan");
            Assert.Equal("碎片不足！", Text("Top/TipFloatWinUI/win/tip"));

            // With no shards the table only holds the 1-shard slots of the two phones.
            Host.Commands.Click(lucky + "choujiang/btnChoujiang");
            // The spin controller sits at 2 while spinning, and 7.1 s is enough for the spin to
            // finish and return to 0.
            Assert.Equal(2, Page(lucky + "choujiang", "state"));
            Engine.Seconds(7.1f);
            Assert.Equal(1f, Shards(SuperLuckyItemType.iPhone11Shards) + Shards(SuperLuckyItemType.HuaweiP30proShards));
            Assert.Equal(1, PlayerPrefs.GetInt("superlucky_chancesUsed"));
            Assert.Equal("剩余免费抽奖次数：1", Text(lucky + "leftTimes/info"));
            Assert.Equal(0, Page(lucky + "choujiang", "state"));
            // Which phone won is random, so the expected award type is derived from the shard
            // counts: 1 for the iPhone and 2 for the Huawei. Each phone's count is shown on the
            // other exchange slot's title, duihuan2 for the iPhone and duihuan1 for the Huawei.
            int type = Shards(SuperLuckyItemType.iPhone11Shards) == 1 ? 1 : 2;
            Assert.Equal(type, Page("Top/SuperLuckyAwardWinUI/win", "type"));
            Assert.Equal(type == 1 ? "iPhone11碎片x1" : "华为P30pro碎片x1", Text("Top/SuperLuckyAwardWinUI/win/amount"));
            Assert.Equal(type == 1 ? "iPhone11碎片x1" : "华为P30pro碎片x1", Text(lucky + (type == 1 ? "duihuan2" : "duihuan1") + "/title"));
            // The award window closes itself within 2.5 s.
            Engine.Seconds(2.5f);
            Assert.Equal(0, Count("Top", "SuperLuckyAwardWinUI"));

            Host.Commands.Click("Top/SuperLuckyWinUI/win/btnClose");
            Assert.Equal(0, Count("Top", "SuperLuckyWinUI"));
        });

        [Fact]
        public void Wheel_spins_past_the_free_ones_need_a_ready_video() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            PayManager.TryGetTimeToday(out var today);
            // Two used on today's date means the free spins are gone, leaving 10 − 2 = 8 video
            // spins, with the video marker sp shown.
            PlayerPrefs.SetInt("superlucky_chancesUsed", 2);
            PlayerPrefs.SetString("superlucky_currDay", today.ToString());
            new SuperLuckyWin();
            const string lucky = "Top/SuperLuckyWinUI/win/lucky/";
            Assert.Equal("剩余视频抽奖次数：8", Text(lucky + "leftTimes/info"));
            Assert.True(Ui(lucky + "leftTimes/sp").visible);
            // Without a ready video, the spin is refused with a tip and the controller stays at 0.
            Host.Commands.Click(lucky + "choujiang/btnChoujiang");
            Assert.Equal("未加载到广告，请检查网络", Text("Top/TipFloatWinUI/win/tip"));
            Assert.Equal(0, Page(lucky + "choujiang", "state"));

            Host.Commands.Sdk("activity_video_ready_success");
            // Even with the video ready, the click only starts the video; the spin begins on video
            // success and then counts as the third chance.
            Host.Commands.Click(lucky + "choujiang/btnChoujiang");
            Assert.Equal(0, Page(lucky + "choujiang", "state"));
            Host.Commands.Sdk("activity_video_video_success");
            Assert.Equal(2, Page(lucky + "choujiang", "state"));
            Engine.Seconds(7.1f);
            Assert.Equal(3, PlayerPrefs.GetInt("superlucky_chancesUsed"));
            Assert.Equal("剩余视频抽奖次数：7", Text(lucky + "leftTimes/info"));
        });

        [Fact]
        public void Award_window_pays_gold_at_once_doubles_it_by_video_and_a_failed_video_tips_once() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            // The award pays its gold at once, then offers doubling by video.
            new SuperLuckyAwardWin(new SuperLuckyItem(SuperLuckyItemType.Gold, 1000));
            Assert.Equal(1000, MainManager.Instance.MainGold);
            Assert.Equal("完整观看视频可以\n获得双倍奖励", Text("Top/SuperLuckyAwardWinUI/win/tip"));
            Assert.Equal(0, Page("Top/SuperLuckyAwardWinUI/win", "open"));
            // Before the video is ready, the open button shows a network error tip in the Guide
            // layer.
            Host.Commands.Click("Top/SuperLuckyAwardWinUI/win/btnOpen");
            Assert.Equal("网络错误", Text("Guide/Tip(1)/n3/title"));
            Host.Commands.Sdk("rank_energy_mfzs_ready_success");
            Host.Commands.Click("Top/SuperLuckyAwardWinUI/win/btnOpen");
            // Success adds the same 1000 again (2000) and flips the open controller to 1; by 3 s
            // both the window and the earlier tip are gone.
            Host.Commands.Sdk("rank_energy_mfzs_video_success");
            Assert.Equal(2000, MainManager.Instance.MainGold);
            Assert.Equal("[img]ui://Hongbao/tb_coin[/img]2000", Text("Top/SuperLuckyAwardWinUI/win/n20"));
            Assert.Equal(1, Page("Top/SuperLuckyAwardWinUI/win", "open"));
            Engine.Seconds(3f);
            Assert.Equal(0, Count("Top", "SuperLuckyAwardWinUI"));
            Assert.Equal(0, Count("Guide", "Tip(1)"));

            // A closed window leaves no handler behind: the next window's failed video shows one tip.
            new SuperLuckyAwardWin(new SuperLuckyItem(SuperLuckyItemType.Gold, 500));
            // Exactly one tip appears, and gold is 2000 + 500 paid on opening, because a failed
            // video pays nothing.
            Host.Commands.Sdk("rank_energy_mfzs_video_fail");
            Assert.Equal(1, Count("Guide", "Tip(1)"));
            Assert.Equal(2500, MainManager.Instance.MainGold);
        });

        [Fact]
        public void Sign_in_pays_the_days_coins_from_the_sign_table_and_saves_the_day() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            // Opening sign-in disables the game's UI until the day is claimed; the sign table runs
            // from 1000 on day 0 to 7000 on day 6.
            new SignWin();
            Assert.True(AxeHit.GameController.uiDisabled);
            Assert.Equal("x1000", Text("Window/SignWinUI/win/day0/amount"));
            Assert.Equal("x7000", Text("Window/SignWinUI/win/day6/amount"));
            Assert.Equal(6, Page("Window/SignWinUI/win/day6", "day"));
            Assert.Equal(0, Page("Window/SignWinUI/win", "signedToday"));
            // Claiming pays day 0's 1000, raises SignDayNum to 1, saves today's network date as
            // SignDay and re-enables the UI.
            Host.Commands.Click("Window/SignWinUI/win/n11");
            Assert.Equal(1000, MainManager.Instance.MainGold);
            Assert.Equal(1, PlayerPrefs.GetInt("SignDayNum"));
            PayManager.TryGetTimeToday(out var today);
            Assert.Equal(today.ToString(), PlayerPrefs.GetString("SignDay"));
            Assert.False(AxeHit.GameController.uiDisabled);
            Engine.Seconds(0.5f);
            Assert.Equal(0, Count("Window", "SignWinUI"));

            // Reopening on the same day shows the claimed state: the claim button is relabelled
            // and untouchable, the video button is hidden, and only day 0 is marked got.
            new SignWin();
            Assert.Equal(1, Page("Window/SignWinUI/win", "signedToday"));
            Assert.Equal("今日已领取", Text("Window/SignWinUI/win/n11"));
            Assert.False(Ui("Window/SignWinUI/win/n11").touchable);
            Assert.False(Ui("Window/SignWinUI/win/btnPlay").visible);
            Assert.Equal(1, Page("Window/SignWinUI/win/day0", "got"));
            Assert.Equal(0, Page("Window/SignWinUI/win/day1", "got"));
            // After the wait, the close button sits inside a nested win component; closing pays
            // nothing more.
            Engine.Seconds(1.3f);
            Host.Commands.Click("Window/SignWinUI/win/win/btnClose");
            Assert.Equal(1000, MainManager.Instance.MainGold);
        });

        [Fact]
        public void Sign_in_video_pays_double_and_the_seventh_day_ends_the_cycle() => Sandbox.Run(() =>
        {
            // Six days signed with yesterday as the last day makes today day 7; boot reports
            // DateTime.Today as the network day, so yesterday is one day earlier.
            PlayerPrefs.SetInt("SignDayNum", 6);
            PlayerPrefs.SetString("SignDay", DateTime.Today.AddDays(-1).ToString());
            Host.Player.Boot();
            int ended = 0;
            EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_DAY, _ => ended++);
            new SignWin();
            Assert.Equal(1, Page("Window/SignWinUI/win/day5", "got"));
            Assert.Equal(0, Page("Window/SignWinUI/win", "ad"));
            // The ad controller turns to 1 only once the sign video is ready.
            Host.Commands.Sdk("sign_mfzs_ready_success");
            Assert.Equal(1, Page("Window/SignWinUI/win", "ad"));
            Host.Commands.Click("Window/SignWinUI/win/btnPlay");
            // The video claim pays twice the 7000 (14000), saves day 7 and fires MAIN_UPDATE_DAY
            // exactly once.
            Host.Commands.Sdk("sign_mfzs_video_success");
            Assert.Equal(14000, MainManager.Instance.MainGold);
            Assert.Equal(7, PlayerPrefs.GetInt("SignDayNum"));
            Assert.Equal(1, ended);
        });

        [Fact]
        public void Sign_in_before_the_network_day_is_known_shows_its_network_error_tip() => Sandbox.Run(() =>
        {
            // Without Boot there is no network time, so SignWin shows a float tip instead of its
            // window; the tip is gone after 2 s and no gold is paid.
            Assert.False(PayManager.TryGetTimeNow(out _));
            new SignWin();
            Assert.Equal("网络错误", Text("Top/TipFloatWinUI/win/tip"));
            Assert.Equal(0, Count("Window", "SignWinUI"));
            Engine.Seconds(2f);
            Assert.Equal(0, Count("Top", "TipFloatWinUI"));
            Assert.Equal(0, MainManager.Instance.MainGold);
        });

        [Fact]
        public void Tips_show_their_text_and_close_themselves() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            // TipUI and TipUI1 go to the Guide layer as Tip and Tip(1). The float tips are
            // children of Top in creation order, so the default one is at index 0 and the one
            // given 2 seconds is at index 1.
            new TipUI(0, "a");
            new TipUI1(TipType.LuckyTip, "b");
            new TipFloatWin("c");
            new TipFloatWin1("d", 2f);
            Assert.Equal("a", Text("Guide/Tip/n3/title"));
            Assert.Equal("b", Text("Guide/Tip(1)/n3/title"));
            Assert.Equal("c", Ui("Top").asCom.GetChildAt(0).asCom.GetChild("win").asCom.GetChild("tip").text);
            Assert.Equal("d", Ui("Top").asCom.GetChildAt(1).asCom.GetChild("win").asCom.GetChild("tip").text);
            // By 1.8 s both Guide tips and one float tip are gone; one float tip remains until 2.8
            // s.
            Engine.Seconds(1.8f);
            Assert.Equal(0, Count("Guide", "Tip"));
            Assert.Equal(0, Count("Guide", "Tip(1)"));
            Assert.Equal(1, Count("Top", "TipFloatWinUI"));
            Engine.Seconds(1f);
            Assert.Equal(0, Count("Top", "TipFloatWinUI"));
        });

        [Fact]
        public void Gold_and_cash_are_saved_capped_converted_and_announced_through_MAIN_UPDATE_GOLD() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            var seen = new List<string>();
            // The listener reads the manager when the event fires, so each entry shows the stored
            // values: one event for each assignment, in order.
            EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_GOLD, _ => seen.Add(MainManager.Instance.MainGold + "/" + MainManager.Instance.MainCash));
            MainManager.Instance.MainGold = 250000;
            MainManager.Instance.MainCash = 1.5f;
            Assert.Equal(new[] { "250000/0", "250000/1.5" }, seen);
            Assert.Equal(250000, PlayerPrefs.GetInt("MainGold"));
            Assert.Equal(1.5f, PlayerPrefs.GetFloat("MainCash"));
            // 250000 gold is 2.5 yuan, so cash with gold is 2.5 + 1.5 = 4.0; gold with cash is
            // 250000 + 150000 = 400000; and 50 − 4.0 = 46 is left before withdrawal.
            Assert.Equal(4.0f, MainManager.Instance.CashWithGold());
            Assert.Equal(400000, MainManager.Instance.GoldWithCash());
            Assert.Equal(46f, MainManager.Instance.CashToTixian());
            // These assignments leave two Guide tips, and lowering gold to 1000 adds none.
            Assert.Equal(2, Count("Guide", "Tip"));
            MainManager.Instance.MainGold = 1000;
            Assert.Equal(2, Count("Guide", "Tip"));

            // Values above the caps are saved as GOLD_MAX and CASH_MAX.
            MainManager.Instance.MainGold = 5000000;
            MainManager.Instance.MainCash = 20f;
            Assert.Equal(MainManager.GOLD_MAX, PlayerPrefs.GetInt("MainGold"));
            Assert.Equal(MainManager.CASH_MAX, PlayerPrefs.GetFloat("MainCash"));
            // Conversion cuts to cents: 123456 gold is 1.23 and 999 gold is 0. The reverse scales
            // by 100000: 1.234 yuan is 123400 gold.
            Assert.Equal(1.23f, MainManager.CashOfGold(123456));
            Assert.Equal(0f, MainManager.CashOfGold(999));
            Assert.Equal(123400, MainManager.GoldOfCash(1.234f));
        });

        [Fact]
        public void Campaign_window_runs_from_2019_12_08_to_2020_01_08_on_the_network_date_and_the_screens_leave_outside_it() => Sandbox.Run(() =>
        {
            Assert.False(PayManager.TryGetTimeNow(out _));
            Assert.False(PayManager.TryGetTimeToday(out _));
            // Both bounds are inclusive to the second: 2019-12-08 00:00:00 is inside, 2020-01-08
            // 23:59:59 is inside, and the day after is out.
            Assert.False(PayManager.GetTimes(new DateTime(2019, 12, 7, 23, 59, 59)));
            Assert.True(PayManager.GetTimes(new DateTime(2019, 12, 8)));
            Assert.True(PayManager.GetTimes(new DateTime(2020, 1, 8, 23, 59, 59)));
            Assert.False(PayManager.GetTimes(new DateTime(2020, 1, 9)));

            Host.Player.Boot();
            Assert.True(PayManager.TryGetTimeToday(out var today));
            Assert.Equal(DateTime.Today, today);
            Assert.False(PayManager.GetTimes(today));

            var panel = new HongbaoMainUI();
            // RedpacketMain outside the window leaves no instance, and the panel has disposed
            // itself. The gold change after that runs with the panel already gone.
            new RedpacketMain();
            Assert.Null(RedpacketMain.inst);
            Assert.True(panel.hasDispose);
            MainManager.Instance.MainGold = 100;
        });

        [Fact]
        public void Wheel_chances_are_none_without_the_network_day_and_renew_when_it_passes_the_saved_day() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("superlucky_chancesUsed", 10);
            PlayerPrefs.SetString("superlucky_currDay", DateTime.Today.AddDays(-1).ToString());
            // Without Boot, the chance count is 0 and a missing-timestamp tip is shown.
            Assert.Equal(0, SuperLuckyData.inst.chancesLeft);
            Assert.Equal("没有获得时间戳", Text("Top/TipFloatWinUI/win/tip"));

            // After boot, the network day is later than the saved yesterday, so ten used becomes
            // ten left, two of them free.
            Host.Player.Boot();
            Assert.Equal(10, SuperLuckyData.inst.chancesLeft);
            new SuperLuckyWin();
            Assert.Equal("剩余免费抽奖次数：2", Text("Top/SuperLuckyWinUI/win/lucky/leftTimes/info"));
        });

        [Fact]
        public void Weighted_draw_leaves_out_the_shard_slots_of_a_phone_with_nine_shards() => Sandbox.Run(() =>
        {
            // The prefs key is read at boot, so the iPhone starts with nine shards.
            PlayerPrefs.SetFloat("superlucky_amount_iPhone11Shards", 9);
            Host.Player.Boot();
            new SuperLuckyWin();
            // The smaller count is 0: the table holds only the two 1-shard slots, and the iPhone's is left out.
            Host.Commands.Click("Top/SuperLuckyWinUI/win/lucky/choujiang/btnChoujiang");
            Engine.Seconds(7.1f);
            Assert.Equal(9f, Shards(SuperLuckyItemType.iPhone11Shards));
            Assert.Equal(1f, Shards(SuperLuckyItemType.HuaweiP30proShards));
            // Waiting lets the award window close before the next spin.
            Engine.Seconds(2.5f);

            // Nine of each: only the gold slots (3000, 2000, 1000, nothing) are left.
            SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount = 9;
            Host.Commands.Click("Top/SuperLuckyWinUI/win/lucky/choujiang/btnChoujiang");
            Engine.Seconds(7.1f);
            Assert.Equal(9f, Shards(SuperLuckyItemType.iPhone11Shards));
            Assert.Equal(9f, Shards(SuperLuckyItemType.HuaweiP30proShards));
            // The gold slots include nothing, so gold may stay at 0; either way two chances are
            // now used.
            Assert.Contains(MainManager.Instance.MainGold, new[] { 0, 1000, 2000, 3000 });
            Assert.Equal(2, PlayerPrefs.GetInt("superlucky_chancesUsed"));
        });
    }
}
