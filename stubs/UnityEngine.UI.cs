// Stand-in for Unity's UI components: an Image keeps its sprite, a Text its text.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}
}
