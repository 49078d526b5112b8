// Stand-in for the Unity engine, which is not available here: UI, events, scene loading and the
// post-processing profile the scripts read. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        // Selection only matters for keyboard navigation, which nothing here draws.
        public void Select()
        {
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    // Lists the active UI objects under this one whose screen rectangle holds the position.
    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>
        /// Results come in hierarchy order, this object first, and every active RectTransform
        /// counts. Unity's GraphicRaycaster only hits Graphic components marked as raycast targets
        /// and sorts the hits by depth.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var rect in GetComponentsInChildren<RectTransform>())
            {
                if (rect.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = rect.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
    }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            var effect = CreateInstance<T>();
            settings.Add(effect);
            return effect;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.Find(s => s is T) as T;
            return outSetting != null;
        }
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
    }

    public class FloatParameter
    {
        public float value;
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter postExposure = new FloatParameter();

        public FloatParameter saturation = new FloatParameter();

        public FloatParameter contrast = new FloatParameter();
    }
}
