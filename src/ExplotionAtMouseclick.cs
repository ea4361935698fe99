using UnityEngine;

public class ExplotionAtMouseclick : MonoBehaviour {

	private Rigidbody[] rigidbodies;
	public float force ; // force of explotion
	public float radius ; // radius of explotion
	
	/// <summary>
	/// Rigidbodies are gathered only once here, so ones created after Start are never pushed.
	/// </summary>
	void Start() {
		// find all object with rigidbody attached
		rigidbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
	}
	
	void Update () {
		// on mouse left click launch explotion
		if(Input.GetMouseButtonDown(0)){
			Vector3 clickPosition = Input.mousePosition;
			// The z of the screen point is read as distance from the camera; this object's z
			// position is used for it.
			clickPosition.z = transform.position.z;
			Vector3 positionToPoint = Camera.main.ScreenToWorldPoint(clickPosition);
			
			// in the selected position for each rigidbody created a sphere with radius take up a force
			foreach(Rigidbody rb in rigidbodies){
				rb.AddExplosionForce(force, positionToPoint, radius);
			}
		}
	}
}
