// Stand-in for the Unity engine's UI (UnityEngine.UI): only the members that the game's scripts
// call. Nothing is drawn; the example prints what each element shows.
namespace UnityEngine.UI {

    public class Image : Component {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Component {
        public bool interactable = true;
    }
}
