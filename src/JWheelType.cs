/*
 * Selects wheels; numbering starts at 1, so Back is 2 and All is 3.
 */
using UnityEngine;

public enum JWheelType
{
    Front = 1,
    Back,
    All
};
