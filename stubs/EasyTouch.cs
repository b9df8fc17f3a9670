// Stand-in for the EasyTouch plug-in (HedgehogTeam.EasyTouch): its static touch events, raised by
// the player's hold, release and drag commands.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Carries only the drag delta and the picked object. EasyTouch's Gesture also holds positions,
    /// finger indices and timing.
    /// </summary>
    public class Gesture
    {
        public Vector2 deltaPosition;
        public GameObject pickedObject;
    }

    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;
        public static event DragHandler On_Drag;

        internal static void TouchStart(Gesture g) { Raise(On_TouchStart, g); }
        internal static void TouchUp(Gesture g) { Raise(On_TouchUp, g); }
        internal static void Drag(Gesture g) { Raise(On_Drag, g); }

        static void Raise(Delegate handlers, Gesture g)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList()) Engine.Run(() => d.DynamicInvoke(g));
        }

        internal static void Clear()
        {
            On_TouchStart = null;
            On_TouchUp = null;
            On_Drag = null;
        }
    }
}
