// Stand-in for Unity's UI (UnityEngine.UI): Image and Button. A tap is Button.onClick.Invoke, as
// host/ makes it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        /// <summary>A clone gets no listeners: those added at run time are not copied.</summary>
        internal override Component Clone()
        {
            Button b = (Button)base.Clone();
            b.onClick = new ButtonClickedEvent();
            return b;
        }

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke() => listeners.ForEach(l => l());
        }
    }
}
