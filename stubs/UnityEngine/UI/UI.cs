// Stand-in for the Unity engine's UI components: they keep their state and draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		float fill = 1;

		// Clamped to 0..1, as Unity does.
		public float fillAmount
		{
			get { return fill; }
			set { fill = System.Math.Clamp(value, 0, 1); }
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
