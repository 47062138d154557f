// Stand-in of Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the components'
// state only; nothing is drawn. The player prints it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        // A listener's exception is logged and the others still run.
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToList())
            {
                try { a(); }
                catch (System.Exception e) { Debug.Log(e); }
            }
        }

        internal UnityEvent Clone() => new UnityEvent { listeners = listeners.ToList() };
    }
}

namespace UnityEngine.EventSystems
{
    // Named by usings in src/; nothing of it is called.
    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public FontStyle fontStyle;
    }

    // As in Unity, setting the text sends onValueChanged.
    public class InputField : MonoBehaviour
    {
        string _text = "";
        public UnityEvent onValueChanged = new UnityEvent();

        public string text
        {
            get => _text;
            set
            {
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
        public RectTransform rectTransform => (RectTransform)transform;

        public void SetNativeSize()
        {
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    // As in Unity, setting the value sends onValueChanged.
    public class Dropdown : MonoBehaviour
    {
        int _value;
        public UnityEvent onValueChanged = new UnityEvent();

        public int value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight;
    }
}
