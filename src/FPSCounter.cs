/*
 * FPS display component that adds nothing to its FPSLabel base except a public constructor.
 */
using Evtebex.Utils;
using UnityEngine;

public class FPSCounter : FPSLabel
{
    public FPSCounter()
    {
    }
}
