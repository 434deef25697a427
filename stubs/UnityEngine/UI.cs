// Stand-in for Unity's UI, scene and event system modules, not the engine itself: only the members
// that the scripts in src/ and the example call.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Material material { get; set; } = new Material();
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Component
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // There are no other scenes here: the index asked for is kept, -1 until one is.
        public static int loadedSceneIndex = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            loadedSceneIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
