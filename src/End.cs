using UnityEngine;

public class End : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Registers this object as easy.me.End_obj.
		easy.me.End_obj = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider Other){
		if(Other.gameObject.tag == "Player")
		{
			// Started by name on easy.me, so the coroutine runs on that object.
			easy.me.StartCoroutine("finish");
		}
	}
}
