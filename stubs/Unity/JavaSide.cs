// Stand-in for the Java side of the Android build: the device's activity and the 360 channel SDK
// (sign-in, billing, quit, real name, anti-addiction). Stub only; tests change its settings.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class JavaSide
{
    public static string SignInfo = "stand-in-sign";
    public static string Channel = "360";
    public static string LoginAccount = "tester360";
    public static string LoginId = "360001";
    public static bool LoginFails;
    public static List<string> Calls = new List<string>();   // "method arg1 arg2 ..."
    private static bool m_paid;
    private static string m_objectName;
    private static int m_orders;

    // Only a test's own call makes pay answer paid.
    public static void SetPaid(bool paid)
    {
        m_paid = paid;
    }

    public static void Reset()
    {
        SignInfo = "stand-in-sign";
        Channel = "360";
        LoginAccount = "tester360";
        LoginId = "360001";
        LoginFails = false;
        Calls.Clear();
        m_paid = false;
        m_objectName = null;
    }

    internal static object GetStatic(string className, string field)
    {
        if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
        {
            return new AndroidJavaObject("currentActivity");
        }
        Debug.LogWarning("JavaSide: no static field " + className + "." + field);
        return null;
    }

    internal static object Call(string className, string method, object[] args)
    {
        Calls.Add(string.Join(" ", method, string.Join(" ", args)).TrimEnd());
        switch (method)
        {
            case "getSignInfo":
                return SignInfo;
            case "getMetaDataValue":
                return (string)args[1] == "channel" ? Channel : null;
            case "InitSDK":
                m_objectName = (string)args[0];
                return null;
            case "doSdkLogin":
                if (LoginFails)
                {
                    Answer(args[1], "{\"error\":\"login failed\"}");
                }
                else
                {
                    JsonData content = new JsonData();
                    content["account"] = LoginAccount;
                    content["id"] = LoginId;
                    JsonData answer = new JsonData();
                    answer["content"] = content;
                    Answer(args[0], answer.ToJson());
                }
                return null;
            case "doSdkPay":
                if (m_paid)
                {
                    JsonData order = new JsonData();
                    order["order"] = "360-" + ++m_orders;
                    order["amount"] = (int)args[0];
                    Answer(args[2], order.ToJson());
                }
                else
                {
                    Answer(args[3], "{\"error\":\"unpaid\"}");
                }
                return null;
            case "doSdkQuit":
                return null;
            case "doSdkRealNameRegister":
            case "doSdkAntiAddictionQuery":
                Answer(args[0], "{\"status\":\"recorded\"}");
                return null;
        }
        Debug.LogWarning("JavaSide: unknown call " + className + "." + method);
        return null;
    }

    // On the next frame, as UnitySendMessage: the method of the object InitSDK named.
    private static void Answer(object method, string json)
    {
        string target = m_objectName;
        Debug.Log("JavaSide answers " + method + " " + json);
        Engine.Post(delegate
        {
            GameObject go = target == null ? null : GameObject.Find(target);
            if (go == null)
            {
                Debug.LogWarning("JavaSide: no object " + target + " for " + method);
                return;
            }
            go.SendMessage((string)method, json);
        });
    }
}
