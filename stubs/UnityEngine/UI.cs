// A plain stand-in for Unity's UI and scene manager, as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    // A bar's fill runs from 0 to 1.
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    // Setting value calls onValueChanged, as a choice in the list does.
    public class Dropdown : Component
    {
        public readonly List<string> options = new List<string>();
        public Action<int> onValueChanged;
        int chosen;

        public int value
        {
            get => chosen;
            set
            {
                if (chosen != value)
                {
                    chosen = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // LoadScene runs at the end of the frame: the old scene's objects go, and the registered builder makes the new ones.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}
