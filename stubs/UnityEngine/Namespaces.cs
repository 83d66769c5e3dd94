// Stand-in for the Unity engine: UI text, drag events and scenes.
using System;

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
        public int buildIndex;
    }

    // The host names the scenes in build order and builds a scene's objects when it loads.
    public static class SceneManager {
        public static string[] scenes;
        public static event Action<Scene> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenes, sceneName));

        public static void LoadScene(int sceneBuildIndex) {
            Engine.Clear();
            active = new Scene { name = scenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active);
        }
    }
}
