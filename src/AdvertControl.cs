/*
 * Declares byte-sized activation kinds and outcomes, and the callback that reports both together.
 */
using UnityEngine;

public enum ActiveType : byte
{
    Advert = 1,
    Special = 2,
}

public enum ActiveResult : byte
{
    Success = 0,
    Cancel = 1,
    NoRestore = 2,
    Error = 3,
}

public delegate void ActiveCallback(ActiveType type, ActiveResult result);
