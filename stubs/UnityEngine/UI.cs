// Stand-in for Unity's UI components: a plain replacement with only what the scripts in src/ and the Player use.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
		public Color color;
	}

	public class Image : Component {
		public Sprite overrideSprite;
	}

	public class InputField : Component {
		public string text = "";
	}

	public class Toggle : Component {
		public bool isOn;
	}
}
