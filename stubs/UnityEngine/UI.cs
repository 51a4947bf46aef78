// Stand-in for the Unity engine: UI, event system and scene loading, with only the members that
// src/ and example/ call.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// onClick runs when the button is clicked while interactable; onSelect is what the scene
    /// hooks to its Select event.
    /// </summary>
    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
        public Action onSelect;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the focused object; the Submit button clicks it.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            selected.GetComponent<UI.Button>()?.onSelect?.Invoke();
        }

        private void Update()
        {
            UI.Button button = currentSelectedGameObject?.GetComponent<UI.Button>();
            if (Input.GetButtonDown("Submit") && button != null && button.interactable)
            {
                button.onClick?.Invoke();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Nothing here is called; this keeps the namespace that InputManager imports.
    /// </summary>
    internal static class Placeholder
    {
    }
}
