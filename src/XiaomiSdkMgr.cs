/*
 * Declares a MonoBehaviour component that has no fields or methods; MyMiSDK goes unused.
 */
using MyMiSDK;
using UnityEngine;

public class XiaomiSdkMgr : MonoBehaviour
{

}
