// Stand-in for EasyTouch (touch gesture input): the swipe-end event the game listens to. There is no touch
// screen here, so the host delivers a swipe with RaiseSwipeEnd; EngineHost.Resetting drops every handler.
using UnityEngine;

public static class EasyTouch
{
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event SwipeEndHandler On_SwipeEnd;

    static EasyTouch()
    {
        EngineHost.Resetting += () => On_SwipeEnd = null;
    }

    /// <summary>Host side: ends a swipe, calling every On_SwipeEnd handler with the gesture.</summary>
    public static void RaiseSwipeEnd(Gesture gesture)
    {
        On_SwipeEnd?.Invoke(gesture);
    }
}

/// <summary>A finished swipe as the host describes it.</summary>
public class Gesture
{
}
