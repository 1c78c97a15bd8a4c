/*
 * Shows the red packet rain screen with its withdrawal panel, its agreement checkboxes and a lucky
 * bag button. The constructor loads the UI asynchronously, and uiComplete then wires every button,
 * registers the gold and preload events, and starts UpdateAd repeating. UpdateAd checks the
 * activity time window, the shard counts and the cash totals, and it closes the screen when the
 * network time falls outside the window. The static flags isLottery and isCash come from channel
 * values that are read once, and SendToServer reports coins and shards so the server can lower the
 * local values.
 */
using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 红包雨界面
/// </summary>
public class RedpacketMain : BaseSprite
{
	/// <summary>
	/// inst is set only in uiComplete and cleared in dispose, so a new screen disposes an earlier
	/// screen only after that one has finished loading.
	/// </summary>
	public static RedpacketMain inst;              // 实例

	Transition trans;                              // 窗口动画

	GButton PrivacyBut;
	GButton UserBut;

	public RedpacketMain()
	{
		if (inst != null)
		{
			inst.Dispose();
		}
		createUIAsync("MainScene", "RedpacketMain", uiComplete, false, "Sprite", true);
	}

	// 释放当前界面
	public override void dispose()
	{
		// inst is cleared so that Close and the next constructor do not dispose this released
		// instance again.
		base.dispose();
		inst = null;
	}

	// 关闭当前界面
	public static void Close()
	{
		if (inst != null)
		{
			inst.Dispose();
		}
	}

	// 界面加载完成
	void uiComplete(System.Object _data)
	{
		// 界面组件初始化
		inst = this;

		//默认隐藏，提现界面
		mainView.GetChild("n2").visible = false;
		//提现按钮
		mainView.GetChild("n0").asCom.GetChild("n59").onClick.Add(OpenWithdrawDeposit);

		//关闭提现界面按钮
		mainView.GetChild("n2").asCom.GetChild("n4").onClick.Add(CloseWithdrawDeposit);
		//立即提现
		mainView.GetChild("n2").asCom.GetChild("n26").onClick.Add(ImmediateWithdrawal);
		//提现记录
		mainView.GetChild("n2").asCom.GetChild("n5").onClick.Add(WithdrawalRecord);

		trans = mainView.GetChild("n2").asCom.GetTransition("t0");

		//同意隐私政策
		PrivacyBut = mainView.GetChild("n2").asCom.GetChild("n27").asCom.GetChild("n67").asButton;
		//同意用户协议
		UserBut = mainView.GetChild("n2").asCom.GetChild("n27").asCom.GetChild("n68").asButton;
		//默认选中数据
		PrivacyBut.selected = MainManager.Instance.GetData("RedpacketMain1") == 1;
		// Each checkbox starts checked only when its stored value is 1. Privacy and User write the
		// new state back as 1 or 0 on every click.
		PrivacyBut.asButton.onClick.Add(Privacy);
		UserBut.selected = MainManager.Instance.GetData("RedpacketMain2") == 1;
		UserBut.asButton.onClick.Add(User);
		//隐私政策
		mainView.GetChild("n2").asCom.GetChild("n27").asCom.GetChild("n64").onClick.Add(PrivacyPolicy);
		//用户协议
		mainView.GetChild("n2").asCom.GetChild("n27").asCom.GetChild("n65").onClick.Add(UserAgreement);

		//用户名
		mainView.GetChild("n0").asCom.GetChild("name").asTextField.text = "用户：" + AndroidManager.GetLsn();

		Debug.Log("RedpacketMain 0");
		//金币数量初始化
		UpdateGold();
		//设置文本显示
		EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);
		Debug.Log("RedpacketMain 1");

		//加载超级福袋动画
		GameObject obj = MonoBehaviour.Instantiate(Resources.Load<GameObject>("SpineLJS"));
		mainView.GetChild("n4").asCom.GetChild("n0").asGraph.SetNativeObject(new GoWrapper(obj));
		obj.transform.localPosition = new Vector3(0f, 0f, 0);
		obj.transform.localScale = new Vector3(100, 100, 100);
		obj.transform.localRotation = Quaternion.identity;
		//点击超级福袋
		mainView.GetChild("n4").onClick.Add(OpenLJS);
		// The bag starts hidden. GetLotteryAndCashEnable and UpdateAd then show it from isLottery
		// and hide it again based on the shard counts.
		mainView.GetChild("n4").visible = false;

		//提现按钮
		mainView.GetChild("n0").asCom.GetChild("n59").visible = false;
		GetLotteryAndCashEnable();

		//加载完成后开启新人红包
		EventManager.GetInstance.AddEventListener("box_open_ready_success", box_open_ready_success);

		Debug.Log("新人红包" + PlayerPrefs.GetInt("OpenTimeRed", 0));
		this.doLoop(2, UpdateAd);
		UpdateAd();

		// This reports the current coins and shards when the screen opens, and the server reply
		// can lower them.
		SendToServer();
	}

	/// <summary>
	/// 检查按钮开启，红包是否预加载，超级福袋是否显示
	/// </summary>
	/// <param name="c"></param>
	void UpdateAd(System.Object c = null)
	{
		Debug.Log("RedpacketMain : UpdateAd");
		//预加载新人红包
		if (PlayerPrefs.GetInt("OpenTimeRed", 0) != 1 && !Abox_open_ready_success)
		{
			ADManager.Instance.IsAdReady("box_open");
		}

		Debug.Log("RedpacketMain : 开始获取到网络时间");
		//活动时间判断
		DateTime dt;
		if (PayManager.TryGetTimeToday(out dt))
		{
			Debug.Log("RedpacketMain : 获取到的网络时间为 " + dt.ToString());
			bool res = PayManager.GetTimes(dt);
			Debug.Log("RedpacketMain : 获取到的网络时间范围 " + res.ToString());
			//设置系统UI隐藏
			if (!res)
			{
				EventManager.GetInstance.DispatchEvent("RemoveEvent");
				this.Dispose();
				return;
			}
			//启用超级福袋
			mainView.GetChild("n4").visible = isLottery;
			//超级福袋碎片A
			if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount > 10)
			{
				EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_LJS);
				Debug.Log("RedpacketMain : HuaweiP30proShards");
				mainView.GetChild("n4").visible = false;
			}
			//超级福袋碎片B
			if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount > 10)
			{
				EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_LJS);
				Debug.Log("RedpacketMain : iPhone11Shards");
				mainView.GetChild("n4").visible = false;
			}
		}
		else
		{
			Debug.Log("RedpacketMain : 未获取到网络时间");
		}

		//是否启用现金
		if (AndroidManager.GetChannel() == "testmax" && MainManager.Instance.CashWithGold() < 48)
		{
			MainManager.Instance.MainCash = 16.94f;
			MainManager.Instance.MainGold = 3120000;
		}
		// Once the withdrawable total reaches 48.55, the withdraw button is hidden, even if isCash
		// showed it.
		if (MainManager.Instance.CashWithGold() >= 48.55f)
		{
			mainView.GetChild("n0").asCom.GetChild("n59").visible = false;
		}
	}

	/// <summary>
	/// 新人红包隐私政策
	/// </summary>
	void PrivacyPolicy()
	{
		Debug.Log("隐私政策");
		AndroidManager.OpenPrivacyPolicy();
	}

	/// <summary>
	/// 新人用户政策
	/// </summary>
	void UserAgreement()
	{
		Debug.Log("用户协议");
		new CashPointProtocolWin();
	}

	/// <summary>
	/// 预加载新人红包界面
	/// </summary>
	bool Abox_open_ready_success = false;
	/// <summary>
	/// The flag makes sure only the first ready event schedules the packet window. The window's
	/// callback stores OpenTimeRed = 1, which stops both the later preloading and further openings.
	/// </summary>
	void box_open_ready_success(System.Object c)
	{
		if (!isLottery || PlayerPrefs.GetInt("OpenTimeRed", 0) == 1)
		{
			return;
		}
		if (Abox_open_ready_success == false)
		{
			Abox_open_ready_success = true;
			//延时加载新人红包
			doOnce(1f, (System.Object b) =>
			{
				Debug.Log("新人红包");
				new HongbaoCashNewWin((bool isOpened) =>
				{
					PlayerPrefs.SetInt("OpenTimeRed", 1);
				});
			}
			);
		}
	}

	/// <summary>
	/// 打开超级福袋
	/// </summary>
	void OpenLJS()
	{
		//超级福袋碎片A
		if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount >= 10)
		{
			new TipUI1(TipType.LuckyTip, "网络错误");

			return;
		}
		//超级福袋碎片B
		if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount >= 10)
		{
			new TipUI1(TipType.LuckyTip, "网络错误");

			return;
		}
		Debug.Log("dddddddddddddddd");
		//超级福袋
		new SuperLuckyWin();


	}

	/// <summary>
	/// 金币刷新
	/// </summary>
	void UpdateGold(System.Object c = null)
	{
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
		mainView.GetChild("n0").asCom.GetChild("gold").asTextField.text = string.Format("金币数量：{0}", MainManager.Instance.MainGold);
		mainView.GetChild("n0").asCom.GetChild("cash").asTextField.text = string.Format("现金红包：{0:F2}元", MainManager.Instance.MainCash);
		mainView.GetChild("n0").asCom.GetChild("money").asTextField.text = string.Format("约{0:F2}元", MainManager.CashOfGold(MainManager.Instance.MainGold));

		mainView.GetChild("n2").asCom.GetChild("cash").asTextField.text = string.Format("现金红包：{0:F2}元", MainManager.Instance.MainCash);
		mainView.GetChild("n2").asCom.GetChild("gold").asTextField.text = string.Format("金币数量：{0} （约{1:F2}元）", MainManager.Instance.MainGold, MainManager.CashOfGold(MainManager.Instance.MainGold));
		mainView.GetChild("n2").asCom.GetChild("total").asTextField.text = string.Format("当前可提现额度：{0:F2}元", MainManager.Instance.CashWithGold());
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ 2");
	}

	void Privacy()
	{
		MainManager.Instance.SetData("RedpacketMain1", PrivacyBut.selected ? (1) : (0));
		Debug.Log("隐私" + MainManager.Instance.GetData("RedpacketMain1"));
	}

	void User()
	{
		MainManager.Instance.SetData("RedpacketMain2", UserBut.selected ? (1) : (0));
		Debug.Log("用户" + MainManager.Instance.GetData("RedpacketMain2"));
	}

	/// <summary>
	/// 打开提现界面
	/// </summary>
	void OpenWithdrawDeposit()
	{
		mainView.GetChild("n2").visible = true;
	}

	/// <summary>
	/// 关闭提现界面
	/// </summary>
	void CloseWithdrawDeposit()
	{
		// The withdrawal panel can only be closed once both the privacy and user boxes are
		// checked, and the privacy box is checked first.
		if (PrivacyBut.selected == false)
		{
			new TipUI1(TipType.LuckyTip, "请同意隐私政策");
			return;
		}
		if (UserBut.selected == false)
		{
			new TipUI1(TipType.LuckyTip, "请同意用户协议");
			return;
		}
		mainView.GetChild("n2").visible = false;
	}

	/// <summary>
	/// 立即提现
	/// </summary>
	void ImmediateWithdrawal()
	{
		new TipUI1(TipType.LuckyTip, "金币不足");
	}

	/// <summary>
	/// 提现记录
	/// </summary>
	void WithdrawalRecord()
	{
		new TipUI1(TipType.LuckyTip, "暂无提现记录");
	}

	/// <summary>
	/// 释放
	/// </summary>
	public void Dispose()
	{
		// dispose runs first and clears inst, and the listeners are then removed so that events do
		// not reach the released view.
		dispose();

		//解除加载新人红包监听
		EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);
		EventManager.GetInstance.RemoveEventListener("box_open_ready_success", box_open_ready_success);
	}

	/// <summary>
	/// These are static, so they keep their values across screen instances; UpdateAd and
	/// box_open_ready_success read isLottery.
	/// </summary>
	public static bool isLottery = false;   // 是否为超级福袋
	public static bool isCash = false;      // 是否启用现金打开开关
	private static string strLottery = "";
	private static string strCash = "";

	/// <summary>
	/// 发送现金和金币数据到服务器
	/// </summary>
	public static void SendToServer(object o = null)
	{
		HongbaoDataInfo info = new HongbaoDataInfo();
		info.pid = AndroidManager.GetObjId();
		info.lsn = AndroidManager.GetLsn();
		info.appid = AndroidManager.GetAppId();
		info.pieceA = SuperLuckyData.inst.items[SuperLuckyItemType.iPhone11Shards].amount + "";
		info.pieceB = SuperLuckyData.inst.items[SuperLuckyItemType.HuaweiP30proShards].amount + "";
		info.coins = MainManager.Instance.GoldWithCash();

		PayManager.SendDateToServer(info,
		(HongbaoDataResponse res) =>
		{
			// The reply can only lower local values: coins lower than those sent trigger
			// CheckGoldAndCash, and higher coins are ignored.
			if (res.resCoins < info.coins)
			{
				MainManager.Instance.CheckGoldAndCash();
			}

			float tmpA = 0;
			// A shard count is replaced only when the reply parses and is smaller. With 7 local
			// shards, "5" saves 5, while "9" or unparseable text leaves 7.
			if (float.TryParse(res.resPieceA, out tmpA) && tmpA < SuperLuckyData.inst.items[SuperLuckyItemType.iPhone11Shards].amount)
			{
				SuperLuckyData.inst.items[SuperLuckyItemType.iPhone11Shards].amount = tmpA;
				SuperLuckyData.inst.Save();
			}
			tmpA = 0;
			if (float.TryParse(res.resPieceB, out tmpA) && tmpA < SuperLuckyData.inst.items[SuperLuckyItemType.HuaweiP30proShards].amount)
			{
				SuperLuckyData.inst.items[SuperLuckyItemType.HuaweiP30proShards].amount = tmpA;
				SuperLuckyData.inst.Save();
			}


		});
	}

	//临时开启碎片领取
	public void GetLotteryAndCashEnable()
	{
		//获取渠道自定义信息，是否启用超级福袋
		int StrLottery = 0;
		// Each channel value is fetched only while its cache is empty. For example, "1" sets the
		// flag true and "0" sets it false, while unparseable text leaves it as before (false at
		// first).
		if (string.IsNullOrEmpty(strLottery))
		{
			strLottery = AndroidManager.GetLottery();
			if (int.TryParse(strLottery, out StrLottery))
			{
				isLottery = StrLottery > 0;
			}
		}

		//是否启用现金提现开关
		int StrCash = 0;
		if (string.IsNullOrEmpty(strCash))
		{
			strCash = AndroidManager.GetCash();
			if (int.TryParse(strCash, out StrCash))
			{
				isCash = StrCash > 0;
			}
		}

		// The visibility is applied on every call, from the cached flags.
		mainView.GetChild("n4").visible = isLottery;
		mainView.GetChild("n0").asCom.GetChild("n59").visible = isCash;
	}


}
