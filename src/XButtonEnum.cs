using UnityEngine;

/// <summary>
/// The keys of the on-screen keyboard: the letters A to Z, whose names are the letters
/// themselves (XKeyboard and XPlayer match keys by ToString()), then the control keys: SPACE
/// takes up Eagle Eye, SHIFT throws a grenade, CONT dashes; SWITCH has no action in the code.
/// </summary>
public enum XButtonEnum
{
    A, B, C, D, E, F, G, H, I, J, K, L, M,
    N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    SPACE,
    SWITCH,
    SHIFT,
    CONT
}
