/*
 * In each frame where shoot is set, the flag clears and one missile copy spawns here, aimed at
 * Player.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public bool shoot;
	public GameObject missile;

	void Update () {
		if(shoot){
			shoot = false;
			GameObject obj = Instantiate(missile, transform.position, transform.rotation) as GameObject;
			obj.GetComponent<Missile>().target = GameObject.Find("Player");
		}
	}
}
