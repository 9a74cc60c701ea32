/*
 * Declares a MonoBehaviour component with no members; the imported namespaces are not used here.
 */
using UnityEngine;
using LitJson;
using CryptSDK;
using System.Net.Sockets;

public class LenovoSdkMgr : MonoBehaviour {

}
