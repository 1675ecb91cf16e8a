/*
 * Declares camera modes (free-hand or static) and four movement directions.
 */
using UnityEngine;

public enum eCAMERA_MODE
{
    FreeHand,
    Static
}
public enum eDirection
{
    Up,
    Down,
    Left,
    Right
}
