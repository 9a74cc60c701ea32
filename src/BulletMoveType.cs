/*
 * Lists the two bullet movement modes, bLine and bLoop.
 */
using UnityEngine;

public enum BulletMoveType
{
    bLine,
    bLoop,
}
