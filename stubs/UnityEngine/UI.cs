// A plain stand-in for Unity's UI, TextMeshPro and scene loading, written from this game's calls.
// It is not Unity.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI picture.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A UI button: the host runs onClick when it is pressed.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        /// <summary>
        /// The handlers of a click.
        /// </summary>
        public class ButtonClickedEvent
        {
            private Action calls;

            public void AddListener(Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }
}

namespace TMPro
{
    /// <summary>
    /// A UI text.
    /// </summary>
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Loading a scene drops the objects of the one before and has the host build the new one.
    /// </summary>
    public static class SceneManager
    {
        public static Action<string> sceneBuilder;
        private static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject obj in Engine.objects.ToArray())
            {
                Engine.DestroyNow(obj);
            }
            Engine.coroutines.Clear();
            Engine.destroys.Clear();
            activeScene = new Scene { name = sceneName };
            sceneBuilder(sceneName);
        }
    }
}
