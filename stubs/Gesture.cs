// A stand-in of Easy Touch's gesture, not Easy Touch: the object a touch picked.
using UnityEngine;

public class Gesture {
	public GameObject pickObject;
}
