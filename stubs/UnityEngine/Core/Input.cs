// Stand-in for the Unity engine (UnityEngine, UnityEngine.EventSystems): input state fed by Runtime's simulated pointer and keys, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only two keys exist here, with Unity's values; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { UpArrow = 273, DownArrow = 274 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] manualTouches;         // Runtime.SetTouches: kept as given until changed
        internal static bool pointerTouch;            // the simulated pointer as touch 0
        internal static Touch pointer;
        internal static Vector3 mousePos;
        internal static Vector2 mouseDelta;
        internal static readonly bool[] buttonDown = new bool[3], buttonHeld = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Touch[] touches => manualTouches != null ? (Touch[])manualTouches.Clone() : pointerTouch ? new[] { pointer } : new Touch[0];
        public static int touchCount => manualTouches != null ? manualTouches.Length : pointerTouch ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            Touch[] t = touches;
            if (index < 0 || index >= t.Length) throw new ArgumentException("Index out of bounds.");
            return t[index];
        }
        public static Vector3 mousePosition => mousePos;
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && buttonDown[button];
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && buttonHeld[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        // Mouse axes: pointer movement this frame, 0.1 per pixel.
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x * 0.1f : axisName == "Mouse Y" ? mouseDelta.y * 0.1f : 0f;

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < 3; i++) buttonDown[i] = false;
            mouseDelta = Vector2.zero;
            if (pointerTouch)
            {
                if (pointer.phase == TouchPhase.Ended || pointer.phase == TouchPhase.Canceled) pointerTouch = false;
                else { pointer.phase = TouchPhase.Stationary; pointer.deltaPosition = Vector2.zero; }
            }
        }
        internal static void Reset()
        {
            manualTouches = null; pointerTouch = false; pointer = default; mousePos = Vector3.zero; mouseDelta = Vector2.zero;
            for (int i = 0; i < 3; i++) { buttonDown[i] = false; buttonHeld[i] = false; }
            keysDown.Clear();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity keeps it on the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem current_;
        /// <summary>
        /// With none set, this makes one by calling new on a MonoBehaviour; Unity returns null when
        /// no EventSystem is active.
        /// </summary>
        public static EventSystem current { get => current_ ??= new EventSystem(); set => current_ = value; }
        // True while a pressed pointer is on a UI object (one with a RectTransform).
        public bool IsPointerOverGameObject() => Runtime.PointerOverUI;
        /// <summary>
        /// The pointer id is ignored here; Unity checks that pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => Runtime.PointerOverUI;
    }
}
