/*
 * Bridges Unity to a static Java helper class. Both call helpers lazily create one cached
 * AndroidJavaClass handle, put the current Android activity before the caller's arguments and
 * invoke the named static method; one discards the result and one returns it typed. On Start the
 * component builds PublicKey from the app's signing info plus the channel, then posts a hash of it
 * with the version and channel to the account server. An error reply shows a dialog that quits the
 * app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityAndroidCommon : MonoBehaviour
{
	private const string SDK_JAVA_CLASS = "com.valvotec.unity.UnityAndroidCommon";

	private static AndroidJavaClass instanceCommonJC;

	public static string PublicKey = "0";

	private void Start()
	{
		PublicKey = callStaticSdkApiwithResult<string>("getSignInfo", new object[0]);
		// A null signing info leaves only the channel as PublicKey; otherwise the channel is
		// appended. VerifyVersionKey is started afterwards so it hashes the combined value.
		if (PublicKey == null)
		{
			PublicKey = FishGameApp.GetChannel;
		}
		else
		{
			PublicKey += FishGameApp.GetChannel;
		}
		StartCoroutine("VerifyVersionKey");
	}

	public static void callStaticSdkApi(string apiName, params object[] args)
	{
		if (instanceCommonJC == null)
		{
			instanceCommonJC = new AndroidJavaClass(SDK_JAVA_CLASS);
		}
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The Java method takes the activity as its first parameter, so args ("channel")
				// become [activity, "channel"].
				object[] array = new object[args.Length + 1];
				array[0] = androidJavaObject;
				for (int i = 0; i < args.Length; i++)
				{
					array[i + 1] = args[i];
				}
				instanceCommonJC.CallStatic(apiName, array);
			}
		}
	}

	public static T callStaticSdkApiwithResult<T>(string apiName, params object[] args)
	{
		if (instanceCommonJC == null)
		{
			instanceCommonJC = new AndroidJavaClass(SDK_JAVA_CLASS);
		}
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				object[] array = new object[args.Length + 1];
				array[0] = androidJavaObject;
				for (int i = 0; i < args.Length; i++)
				{
					array[i + 1] = args[i];
				}
				return instanceCommonJC.CallStatic<T>(apiName, array);
			}
		}
	}

	private void Message(string backData)
	{
		Debug.LogError("Message  : " + backData);
	}

	private IEnumerator VerifyVersionKey()
	{
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("version", FishGameApp.GetVersion().ToString("F1"));
		// The hash is sent in its unsigned form, so a hash of -1 is posted as 4294967295.
		wWWForm.AddField("key", ((uint)PublicKey.GetHashCode()).ToString());
		wWWForm.AddField("channel", FishGameApp.GetChannel);
		WWW www = new WWW(FishGameApp.AccountServer + "VerifyPublicKey.php", wWWForm);
		yield return www;
		// Only a successful request whose body is exactly error shows the quit dialog; network
		// errors and other replies are ignored.
		if (www.error == null && www.text == "error")
		{
			UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_Warning_Illegal"), delegate
			{
				QuiteApplication.Quit();
			});
		}
	}
}
