// Stand-in for UnityEngine.UI (Unity is the host and is not rebuilt): the widgets' values, with nothing
// drawn. See README.md.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; }
		public Color color { get; set; }
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}
}
