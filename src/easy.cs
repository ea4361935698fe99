/*
 * Keeps score and lives, reached through the static me; losing the last life, or the finish
 * coroutine after two seconds, loads level.
 */
using UnityEngine;
using System.Collections;

public class easy : MonoBehaviour {
	public static easy me;

	public int score;
	public int life = 3;
	public string level;
	public GameObject End_obj;

	void Awake () {
		me = this;
	}

	public void animaux_dead(GameObject animal){
		Destroy(animal);
	}

	public void Player_hit(){
		life--;
		if(life <= 0){
			Application.LoadLevel(level);
		}
	}

	IEnumerator finish(){
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(level);
	}
}
