using UnityEngine;

public class Fly : MonoBehaviour {
	public bool debug ; // debug mode
	public bool active = true;
	public float forwardSpeed ; // speed move
	public float angularSpeed ; // rotation seed


	public Vector3 targetPosition;

	Transform thisTransform; // just transform of the object
	// Use this for initialization
	void Awake () {
		thisTransform = transform;// link transform to this object

	}

	/// <summary>
	/// Not a Unity message; it runs only when other code calls it.
	/// </summary>
	public void UpdateMove () {
		if (active) {
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetPosition - thisTransform.position), angularSpeed * Time.deltaTime);
			thisTransform.position += thisTransform.forward * forwardSpeed * Time.deltaTime;
		}

		if (!debug)																										// if debug mode is false exit function
			return;
		// Drawn for one frame only, so it must be called every frame to stay visible.
		Debug.DrawLine(thisTransform.position, targetPosition, Color.white);								// draw line from npc to player
	}
}
