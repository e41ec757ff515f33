// Plain stand-in for the Unity engine: UI, events, TextMeshPro, scene management and the input system.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit }

    /// <summary>
    /// It only holds entries; nothing here fires their callbacks on pointer events, unlike Unity's.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class Entry
        {
            public EventTriggerType eventID;
            public Events.UnityEvent callback = new Events.UnityEvent();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;
        public float value { get => current; set => current = Math.Max(minValue, Math.Min(maxValue, value)); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        internal static void Raise(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : Behaviour { }

    public class InputValue
    {
        internal object value;
        public T Get<T>() => (T)value;
    }
}
