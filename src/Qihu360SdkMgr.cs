/*
 * Drives a 360 Android SDK through the current Unity activity for login, payment, quit, real-name
 * and anti-addiction calls. Each request hands callback method names as strings to the activity,
 * which calls them back on this GameObject; InitSDK registers its name. Login callbacks fill
 * FishGameApp login data. Payment keeps the pending IapInfo in a field from doSdkPay360 until its
 * success, failure or cancel callback records or drops it.
 */
using System;
using LitJson;
using UnityEngine;

public class Qihu360SdkMgr : MonoBehaviour
{
	private static Qihu360SdkMgr _instance;

	/// <summary>
	/// Purchase in flight: doSdkPay360 sets it and successPayMethod360 reads it, so it must still
	/// be set when that callback arrives; every pay callback clears it.
	/// </summary>
	private IapInfo iapInfo;

	public static Qihu360SdkMgr Instance
	{
		get
		{
			// The component added here runs Start later, but _instance is already assigned by
			// then, so InitSDK runs only once.
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("Qihu360SdkMgr");
				_instance = gameObject.AddComponent<Qihu360SdkMgr>();
				_instance.InitSDK();
				DontDestroyOnLoad(gameObject);
			}
			return _instance;
		}
	}

	private void Start()
	{
		// A scene-placed instance is adopted only when no instance exists yet; it is then kept
		// across scene loads like the lazily created one.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(base.gameObject);
			InitSDK();
		}
	}

	private void InitSDK()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("InitSDK", base.gameObject.name, "https://360.quavovio.com:8081/Pay360Server/getUser?token=");
			}
		}
	}

	public void doSdkQuickLogin360()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkLogin", "successQuickLoginMethod360", "failedQuickLoginMethod360");
			}
		}
	}

	/// <summary>
	/// Takes content.account as the user name and content.id as the account; unlike
	/// successLoginMethod360, it does not go on to the game-server login.
	/// </summary>
	private void successQuickLoginMethod360(string backData)
	{
		JsonData jsonData = JsonMapper.ToObject(backData);
		FishGameApp.Instance.DataLogin.UserName = jsonData["content"]["account"].ToString();
		FishGameApp.Instance.DataLogin.Account = jsonData["content"]["id"].ToString();
		// When the id equals this fixed literal, the user name is replaced by Nick_ plus that id.
		if (FishGameApp.Instance.DataLogin.Account == "我")
		{
			FishGameApp.Instance.DataLogin.UserName = "Nick_" + FishGameApp.Instance.DataLogin.Account;
		}
		UILoadingWidget.Instance.Hide();
	}

	/// <summary>
	/// Hides the overlay and asks for the quick login again, so each failure starts a new attempt.
	/// </summary>
	private void failedQuickLoginMethod360(string backData)
	{
		UILoadingWidget.Instance.Hide();
		doSdkQuickLogin360();
	}

	/// <summary>
	/// Only the exact reply need restarts the quick login; any other value just hides the overlay.
	/// </summary>
	private void needLoginPayCallback(string backData)
	{
		UILoadingWidget.Instance.Hide();
		if ("need".Equals(backData))
		{
			doSdkQuickLogin360();
		}
	}

	public void doLogin360()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkLogin", "successLoginMethod360", "failedLoginMethod360");
				// Either login callback hides this overlay.
				UILoadingWidget.Instance.Show(string.Empty, 0.7f);
			}
		}
	}

	public void doSdkPay360(IapInfo iapInfo)
	{
		this.iapInfo = iapInfo;
		// The amount is the price times 100, truncated and clamped to at least 1: costRMB 6 gives
		// 600, and 0 gives 1.
		float num = (float)iapInfo.costRMB * 100f;
		int amount = Mathf.Max(1, (int)num);
		string value = "http://360.quavovio.com:8081/Pay360Server/pay_callback";
		// Coins per price unit as text: 600 coins for a price of 6 gives 100.
		string text = ((float)(int)iapInfo.rewardCoin / (float)iapInfo.costRMB).ToString();
		string account = FishGameApp.Instance.DataLogin.Account;
		string accountID = FishGameApp.Instance.DataLogin.AccountID;
		string proudctUID = iapInfo.proudctUID;
		// The order id joins AccountID, a Guid hash and a yyMMddHHmmss timestamp; it is stored in
		// tempData so the success callback can log it.
		string text2 = FishGameApp.Instance.DataLogin.AccountID + Guid.NewGuid().GetHashCode().ToString() + DateTime.Now.ToString("yyMMddHHmmss");
		iapInfo.tempData = text2;
		string str = FishGameApp.GetTgChannel + "$$" + FishGameApp.GetVersion().ToString("F1");
		// The fields go to the activity as one string joined by &&: pay callback URL, account,
		// coin ratio, account id, product uid, order id, then channel$$version.
		string text3 = value + "&&" + account + "&&" + text + "&&" + accountID + "&&" + proudctUID + "&&" + text2 + "&&" + str;
		SDebug.Log(text3);
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkPay", amount, text3, "successPayMethod360", "failedPayMethod360", "cancelPayMethod360", "needLoginPayCallback");
			}
		}
	}

	public void doSdkQuit360()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkQuit");
			}
		}
	}

	public void doSdkRealNameRegister360()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkRealNameRegister", "realNameRegisterMethod360");
			}
		}
	}

	public void doSdkAntiAddictionQuery360()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidJavaObject.Call("doSdkAntiAddictionQuery", "antiAddictionQuery360");
			}
		}
	}

	private void successLoginMethod360(string backData)
	{
		JsonData jsonData = JsonMapper.ToObject(backData);
		FishGameApp.Instance.DataLogin.UserName = jsonData["content"]["account"].ToString();
		FishGameApp.Instance.DataLogin.Account = jsonData["content"]["id"].ToString();
		if (FishGameApp.Instance.DataLogin.Account == "我")
		{
			FishGameApp.Instance.DataLogin.UserName = "Nick_" + FishGameApp.Instance.DataLogin.Account;
		}
		// A successful full login continues into the game-server login.
		NetLogicFunc.ThirdSdkQuickLogin();
		UILoadingWidget.Instance.Hide();
	}

	private void failedLoginMethod360(string backData)
	{
		UILoadingWidget.Instance.Hide();
		// A failure during play first leaves the room, unloads its scene and returns the UI to the
		// room window.
		if (UIStateManage.Instance.CurState == UI_STATE.GamingWindow)
		{
			FishGameApp.Instance.GameState.CurRoomIndex = -1;
			FishGameApp.Instance.DataCenter.RoomMemberInfo.Clear();
			GameSceneUnload gameSceneUnload = UnityEngine.Object.FindObjectOfType<GameSceneUnload>();
			gameSceneUnload.UnloadScene();
			UIStateManage.SetState(UI_STATE.RoomWindow);
			FishGameApp.Instance.GameState.SceneState = GameStateMgr.State.kUI;
		}
		if (FishGameApp.Instance.DataLogin.IsLogin)
		{
			NetLogicFunc.RequestLogout();
		}
		doSdkQuit360();
	}

	private void successPayMethod360(string backData)
	{
		// Server verification runs only while logged in; the local order log entry is written as a
		// success either way.
		if (FishGameApp.Instance.DataLogin.IsLogin)
		{
			UILoadingWidget.Instance.Show("UI_IAP_Check", 0.7f);
			NetLogicFunc.RequestPurchaseVerification();
		}
		IAPCenter.OrderLogInfo orderLogInfo = new IAPCenter.OrderLogInfo();
		JsonData jsonData = JsonMapper.ToObject(backData);
		orderLogInfo.id = iapInfo.tempData;
		orderLogInfo.dt = DateTime.Now;
		orderLogInfo.state = UICommon.GetString("UI_orderStatusSuccess");
		orderLogInfo.rmb = iapInfo.costRMB;
		IAPCenter.Instance.m_orderLogList.Add(orderLogInfo);
		IAPCenter.Instance.SaveOrderData();
		iapInfo = null;
	}

	private void failedPayMethod360(string backData)
	{
		// Failure and cancel both clear the buying flag and drop the pending purchase without
		// logging an order.
		IAPCenter.Instance.IsBuying = false;
		UILoadingWidget.Instance.Hide();
		iapInfo = null;
	}

	private void cancelPayMethod360(string backData)
	{
		IAPCenter.Instance.IsBuying = false;
		UILoadingWidget.Instance.Hide();
		iapInfo = null;
	}

	private void realNameRegisterMethod360(string backData)
	{
	}

	private void antiAddictionQuery360(string backData)
	{
	}
}
