// Stands in for the Unity engine's UI and event parts.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => this.calls.Add(call);

        public void RemoveAllListeners() => this.calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in this.calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        /// <summary>
        /// Unlike Unity's Button, no pointer click reaches onClick here; only Invoke fires it.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }
}
