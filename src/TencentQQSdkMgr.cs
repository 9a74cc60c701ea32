/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using LitJson;

public class TencentQQSdkMgr : MonoBehaviour
{

}
