// A stand-in of Easy Font's text mesh, not Easy Font: it holds its text; there is no font renderer here.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour {
	public string Text;
}
