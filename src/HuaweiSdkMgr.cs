/*
 * Declares a MonoBehaviour component that defines no fields or methods of its own.
 */
using LitJson;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class HuaweiSdkMgr : MonoBehaviour {

}
