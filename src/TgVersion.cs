/*
 * On Awake, sets FishGameApp.TgCode to the Android manifest channel meta-data value.
 */
using UnityEngine;

public class TgVersion : MonoBehaviour
{
	private void Awake()
	{
		FishGameApp.TgCode = string.Empty;
		FishGameApp.TgCode = UnityAndroidCommon.callStaticSdkApiwithResult<string>("getMetaDataValue", new object[]
		{
			"channel"
		});
	}
}
