/*
 * Declares a MonoBehaviour component that defines no fields or methods of its own.
 */
using UnityEngine;

public class WandoujiaSdkMgr : MonoBehaviour
{

}
