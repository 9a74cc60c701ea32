/*
 * Declares a MonoBehaviour component with no members; the imported namespaces are not used here.
 */
using UnityEngine;
using System.Security.Cryptography;
using com.wostore.unipay.runtime;

public class WoStoreSdkMgr : MonoBehaviour {

}
