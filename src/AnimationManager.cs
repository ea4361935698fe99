/*
 * Runs an enemy on a NavMeshAgent as a state machine: animationState holds one state method,
 * Update calls it each frame, and each state picks the next by reassigning the delegate. Start,
 * and RandValue every five seconds while life is above zero, send the agent toward a random
 * StartPos object. Update forces Atk whenever the player is within five units. Once iamdead is
 * set, Update calls Death every frame instead, and the shared onetime flag guards each state's
 * one-off setup.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(NavMeshAgent))]
public class AnimationManager : MonoBehaviour {
	public delegate void AnimationHandle();
		
	public AnimationHandle animationState;
	
	
	public string move;
	public string run;
	public string death;
	public string idle;
	public string jump;
	public string atk;
	public string atk2;
	public string hit;
	public string fun;
	public string regen;
	public string shoot;

	public string info;
	
	public AudioSource son;
	
	
	public int Dmg;
	public float multi;
	
	[System.Serializable]
	public class Anim{
		public enum WaveType{Mobs,Boss}
		public string _name = "Normal Attack";
		
		public AnimationClip animation;
		
		public float speedAnimation = 1;
		public float attackTimer = 0.5f;
		
		public float multipleDamage = 1;
		
		public float flichValue;
		public bool speedTuning;
		public int lol;
		public GameObject attackFX;
		public AudioClip soundFX;
		
	}

	/// <summary>
	/// Set once the death clip has been frozen, so the final steps of Death run only once.
	/// </summary>
	[HideInInspector]
	public bool oneCheckDeadReset;
	public bool checkAttack;
	
	public ParticleSystem fire;
	
	public AudioSource son_regen;
	
	/// <summary>
	/// Guards the one-time setup at the start of a state. Idle clears it, Atk clears it when
	/// its attack ends, and takedmg and IamHit clear it when they start Death.
	/// </summary>
	public bool onetime;
	
	public NavMeshAgent navmesh;
	public GameObject block_move;
	public GameObject Target;
	
	public GameObject[] StartPos;
		
	public int life = 5;
	public bool iamdead;


	public Animation animation;

		public Weapon weap1;
		public Weapon weap2;
public Vector3 destin;
	public int rand_move;
	public int rand_idle;
	public float magnitude;
	

	public AudioSource son_atk;
	public List<Anim> chack = new List<Anim>();


	/// <summary>
	/// Kills the enemy whatever its life, adds one to easy.me.score and plays son if set; clearing
	/// onetime lets Death do its one-off setup.
	/// </summary>
	public void IamHit()
	{
		iamdead = true;
		tag = "Untagged";

		animationState = new AnimationHandle(Death);
		onetime = false;
		navmesh.Stop();
		easy.me.score++;
		if(son != null){
			son.Play();
		}

	}

	void OnCollisionEnter(Collision other) { 
		if(other.gameObject.tag == "Player"){
		}
	} 
	
	void OnTriggerEnter(Collider other) { 
		if(other.gameObject.tag == "atk"){
		}
	} 

	void Start () {

		weap1 = gameObject.GetComponent<Weapon>();
		
		animation = transform.GetComponentInChildren<Animation>();
		StartPos = GameObject.FindGameObjectsWithTag("StartPos");
		Target = GameObject.Find("Animation Controller");
		block_move = GameObject.Find("Block");
		navmesh = GetComponent<NavMeshAgent>();
		animationState = new AnimationHandle(Move);
		destin =  StartPos[Random.Range(0,StartPos.Length)].transform.position;
		navmesh.SetDestination(destin);
		InvokeRepeating("RandValue",5,5);
		Target = GameObject.Find("Player");
	}

	/// <summary>
	/// Replaces whatever state is current with Move, so it can also cut short Idle or an attack in
	/// progress.
	/// </summary>
	void RandValue(){
		if(life >0){
			destin =  StartPos[Random.Range(0,StartPos.Length)].transform.position;
			navmesh.SetDestination(destin);
			animationState = new AnimationHandle(Move);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if(life > 0){
		float dist = Vector3.Distance(Target.transform.position,transform.position);
		// Reassigned on every frame in range, so when Atk finishes and clears onetime, the next
		// frame starts a new attack from time zero.
		if(dist <5){
			animationState = new AnimationHandle(Atk);
		}
		}
		if(animationState != null)
		{
			
			if(!iamdead){
				animationState();
			}
			
			if(iamdead){
				Death();
			}
			
		}
		

		magnitude = navmesh.velocity.magnitude;

		
	}


	public void Hit()
	{
		info="Hit";
		Debug.Log("Iam Hit "+gameObject.name);

		animation.CrossFade(hit);
		// Leaves for Idle once 70% of the hit clip has played.
		if(animation[hit].normalizedTime > 0.7f)
		{
			animationState = new AnimationHandle(Idle);
		}
		
	}

	public void Regen()
	{
		if(!onetime){
			onetime = true;
			son_regen.Play();
		}
		info="Regen";
		animation.CrossFade(regen,0.09f);
		if(animation[regen].normalizedTime > 0.9f)
		{
			animationState = new AnimationHandle(Idle);
		}
	}
	
	public void Shoot()
	{
		info="Shoot";
		
		if(!onetime){
			onetime = true;
			animation[shoot].normalizedTime = 0f;
		}
		animation.CrossFade(shoot,0.09f);
		if(animation[shoot].normalizedTime > 0.9f)
		{
			animationState = new AnimationHandle(Idle);
		}
	}
	
	public void takedmg()
	{
		
		// Each call costs one life; starting from 5, the fifth call switches to Death. iamdead
		// stays false until the first Death call sets it.
		life--;
		if(life <=0)
		{
			navmesh.Stop();
			animationState = new AnimationHandle(Death);
			onetime = false;
		}
		
	}
	
	public void Idle()
	{
		onetime = false;
		info="Idle";
		animation.CrossFade(idle,0.2f,PlayMode.StopAll);
		// A speed of 2.5 or more, such as after RandValue sets a new destination, returns to Move.
		if(navmesh.velocity.magnitude >= 2.5f){
			animationState = new AnimationHandle(Move);
		}
		
	}
	
	public void endatk()
	{
		
		Debug.Log("j'ai fini d'attaquer le joueur");
		if(gameObject.tag =="boss"){
		}
	}
	
	/// <summary>
	/// Halts the agent and faces the target. The first call arms weap1 and rewinds the attack clip;
	/// after 80% of the clip has played, it disarms the weapon and heads for a new random StartPos.
	/// </summary>
	public void Atk()
	{
		navmesh.Stop();
		
		transform.LookAt(Target.transform);
		
		Debug.Log(" ATK PLayer");
		info ="Atk";
		if(!onetime){
		weap1.shoot = true;
			animation[atk].normalizedTime =0f;
			if(son_atk != null){
				son_atk.Play();
			}
			onetime = true;
		}
		animation.CrossFade(atk);
		if(animation[atk].normalizedTime > 0.8f)
		{
			animationState = new AnimationHandle(Move);
			destin =  StartPos[Random.Range(0,StartPos.Length)].transform.position;
			onetime = false;
			navmesh.SetDestination(destin);
			checkAttack = false;
			weap1.shoot = false;
		}
	}
	
	public void Fun()
	{
		info ="Fun";
		animation.CrossFade(fun);
		
		
	}
	
	public void Move()
	{
		info="Move";
		animation.Play(move);
		if(Vector3.Distance(transform.position,destin) < 5)
		{
			animationState = new AnimationHandle(Idle);
		}
		
	}
	

	public void Death()
	{

		
		info="Death";
		StopAllCoroutines();
		navmesh.Stop();
		// Runs once per death and disables the collider so nothing hits it again.
		if(!onetime){
			onetime = true;
			iamdead = true;
			collider.enabled = false;
		}
		if(!oneCheckDeadReset){
		animation.Play(death);
		}
		// After 80% of the death clip, the clip is frozen, a dead_prefab effect spawns one unit
		// higher and lasts 0.75 s, and easy.me.animaux_dead is told once.
		if(animation[death].normalizedTime > 0.8f && !oneCheckDeadReset){
			animation[death].speed = 0f;
			animation[death].time = 0.9f;
			animation.Stop();
			oneCheckDeadReset = true;
		if(dead_prefab != null)
		{
			Vector3 pos = transform.position;
			pos.y ++;
			
			GameObject dead_obj = Instantiate(dead_prefab,pos,Quaternion.identity) as GameObject;
			Destroy(dead_obj,0.75f);
		}
			easy.me.animaux_dead(gameObject);
		}

	}

	public GameObject dead_prefab;
}
