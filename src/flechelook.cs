/*
 * Each late frame, moves this object's root to the main camera's position and rotation, then turns
 * this object toward the object tagged Finish.
 */
using UnityEngine;

public class flechelook : MonoBehaviour {
	public GameObject obj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (obj == null){
			
			obj =GameObject.FindGameObjectWithTag("Finish");			
		}
		if (obj != null){
			transform.root.position = Camera.main.transform.position;
			transform.root.rotation = Camera.main.transform.rotation;
			// Using its own height keeps the turn horizontal.
			Vector3 flatTarget= new Vector3(obj.transform.position.x, transform.position.y, obj.transform.position.z);
			transform.LookAt(flatTarget);
		}
	}

}
