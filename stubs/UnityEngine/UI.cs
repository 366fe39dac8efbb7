// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events, and the
// editor's UnityEventTools with which a scene's persistent listeners are set): no rendering; a
// click is a Button's onClick.Invoke(). See README.md.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct ColorBlock { public Color pressedColor; }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public ColorBlock colors;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public class UnityEvent
    {
        internal class PersistentCall { public UnityAction call; public UnityEventCallState state = UnityEventCallState.RuntimeOnly; }
        internal readonly List<PersistentCall> persistent = new List<PersistentCall>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddListener(UnityAction call) => runtime.Add(call);

        /// <summary>Throws for an index that is not there.</summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) => persistent[index].state = state;

        /// <summary>The persistent listeners that are not Off, then the runtime ones.</summary>
        public void Invoke()
        {
            foreach (PersistentCall p in persistent.Where(p => p.state != UnityEventCallState.Off).ToArray()) p.call();
            foreach (UnityAction call in runtime.ToArray()) call();
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>The editor's calls that put a scene's persistent listeners on an event.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.persistent.Add(new UnityEvent.PersistentCall { call = call });
        public static void AddIntPersistentListener(UnityEvent unityEvent, UnityAction<int> call, int argument) =>
            AddPersistentListener(unityEvent, () => call(argument));
    }
}
