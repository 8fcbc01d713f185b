// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the
// components that the scripts read and set. An InputField makes its caret child as Unity's does;
// a Toggle turned on turns the others of its group off.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public static readonly Material defaultGraphicMaterial = new Material();
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;

        void Awake()
        {
            GameObject caret = new GameObject(name + " Input Caret");
            caret.transform.SetParent(transform, false);
            caret.AddComponent<CanvasRenderer>();
        }
    }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // A group that does not allow switch off (Unity's default) keeps its only toggle on.
                m_IsOn = value || (group != null && !group.ActiveToggles().Any(t => t != this));
                if (m_IsOn && group != null)
                {
                    foreach (Toggle other in group.Toggles().Where(t => t != this))
                        other.m_IsOn = false;
                }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal IEnumerable<Toggle> Toggles()
        {
            return Engine.objects.SelectMany(go => go.components.OfType<Toggle>()).Where(t => t.group == this);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Toggles().Where(t => t.isOn);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
    }
}
