// Stand-in for Lean Touch (namespace Lean), written for this project from the game's calls, not
// from Lean Touch's code: a LeanTouch component turns the engine's mouse input into finger down,
// drag, up and tap events each frame, with one LeanFinger for the whole press.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public int Index;
        public bool Set, LastSet, Tap, StartedOverGui;
        public int TapCount;
        public float Age;
        public Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;

        public Ray GetRay(Camera camera = null) => (camera ?? Camera.main).ScreenPointToRay(ScreenPosition);
    }

    public class LeanTouch : MonoBehaviour
    {
        /// <summary>A press shorter than this that does not move is a tap.</summary>
        public const float TapThreshold = 0.2f;

        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown, OnFingerDrag, OnFingerUp, OnFingerTap;

        static LeanFinger current;
        static bool moved;

        static LeanTouch()
        {
            Engine.Resetting += () =>
            {
                Fingers = new List<LeanFinger>(); current = null;
                OnFingerDown = OnFingerDrag = OnFingerUp = OnFingerTap = null;
            };
        }

        void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButton(0) && current == null)
            {
                current = new LeanFinger { Set = true, StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
                moved = false;
                Fingers.Add(current);
                OnFingerDown?.Invoke(current);
            }
            else if (Input.GetMouseButton(0))
            {
                current.LastSet = true;
                current.Age += Time.deltaTime;
                current.LastScreenPosition = current.ScreenPosition;
                current.ScreenPosition = position;
                if (current.LastScreenPosition != position)
                {
                    moved = true;
                    OnFingerDrag?.Invoke(current);
                }
            }
            else if (current != null)
            {
                var finger = current;
                current = null;
                Fingers.Remove(finger);
                finger.LastSet = true;
                finger.Set = false;
                OnFingerUp?.Invoke(finger);
                if (!moved && finger.Age < TapThreshold)
                {
                    finger.Tap = true;
                    finger.TapCount = 1;
                    OnFingerTap?.Invoke(finger);
                }
            }
        }
    }
}
