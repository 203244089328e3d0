/*
 * Defines playback enums; DisableCondition and Direction share a sign convention: -1 means
 * reverse, 0 neutral or toggle, 1 forward.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
