// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): text, images, sliders and buttons, pointer events, and scene
// loading. Nothing is drawn; the player's "show" prints what they hold.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic, IShown
    {
        public Sprite sprite;
        Sprite m_overrideSprite;

        /// <summary>
        /// Reads the override sprite, else the base sprite.
        /// </summary>
        public Sprite overrideSprite
        {
            get { return m_overrideSprite ?? sprite; }
            set { m_overrideSprite = value; }
        }

        public string Describe()
        {
            return overrideSprite == null ? "" : "sprite=" + overrideSprite.name;
        }
    }

    public class Text : Graphic, IShown
    {
        public string text = "";
        public TextAnchor alignment;

        public string Describe() { return "text=\"" + text + "\""; }
    }

    public class Slider : Behaviour, IShown
    {
        float m_value;
        float m_maxValue = 1;

        /// <summary>
        /// Clamped to 0..maxValue.
        /// </summary>
        public float value
        {
            get { return m_value; }
            set { m_value = Math.Max(0, Math.Min(m_maxValue, value)); }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; this.value = m_value; }
        }

        public string Describe() { return "value=" + Engine.Num(m_value) + "/" + Engine.Num(m_maxValue); }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> m_listeners = new List<Action>();

            public void AddListener(Action call) { m_listeners.Add(call); }

            internal void Invoke()
            {
                foreach (Action call in m_listeners.ToArray()) Engine.Run(call);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerPress;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.s_pendingScene = sceneName;
        }

        /// <summary>
        /// Ready (progress 0.9) once every earlier async load is done; loads at the end of the first
        /// frame in which it is ready and allowSceneActivation is true. Scene loads do not cancel it.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { m_scene = sceneName };
            Engine.s_asyncOps.Add(op);
            return op;
        }
    }
}
