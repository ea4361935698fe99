/*
 * Gives the rigidbody a random XY drift and Z spin, each within half its range either side of
 * zero, so a range of 10 gives -5 to 5.
 */
using UnityEngine;

public class Drifter : MonoBehaviour {
	public float initVelocityRange = 10.0f;
	public float initAngularVelocityRange = 5.0f;

	void Start () {
		rigidbody.velocity = new Vector3( Random.Range(-initVelocityRange * 0.5f,initVelocityRange * 0.5f), Random.Range(-initVelocityRange * 0.5f,initVelocityRange * 0.5f), 0);
		rigidbody.angularVelocity = new Vector3( 0 , 0, Random.Range(-initAngularVelocityRange * 0.5f,initAngularVelocityRange * 0.5f));	
	}

	void Update () {
	
	}
}
