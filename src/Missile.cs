/*
 * Moves a projectile forward every frame and steers it toward target only until Start turns homing
 * off after 0.25 seconds. On hitting a non-trigger collider with a different tag, it sends
 * takedmg, reports player hits to easy.me, spawns an optional effect and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Missile : MonoBehaviour
{
		
		public float speed;
		public int atk;
		public bool homming;
		
		public GameObject target;
		
		public GameObject obj;
		public GameObject prefab_destroy;

		IEnumerator Start ()
		{
				yield return new WaitForSeconds(0.25f);
				homming = false;
		}
 
		void Update ()
		{
				transform.position += transform.forward * speed * Time.deltaTime;

				if(homming && target != null){
					// At 60 fps the blend factor is about 0.58, so most of the turn happens within
					// each frame.
					transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), 35 * Time.deltaTime);
				}

		}
		
		void OnDestroy ()
		{
				Debug.Log ("Missile Destroy");
		}

		public void OnTriggerEnter (Collider other)
		{


				if (!other.isTrigger && other.gameObject.tag != gameObject.tag) {
						other.gameObject.SendMessage ("takedmg", this, SendMessageOptions.DontRequireReceiver);
						if(other.gameObject.tag  == "Player"){
							easy.me.Player_hit();
						}
				if(prefab_destroy != null){
					GameObject prefab = Instantiate (prefab_destroy, transform.position, Quaternion.identity) as GameObject;
					Destroy(prefab,2f);				
				}
						Destroy (this.gameObject);
				} else {
			
				}

		}
}
