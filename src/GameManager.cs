/*
 * Holds the garage's data (money, cars with stats, ownership and cost, upgrade items, and
 * per-level arrays), and Awake publishes the instance as the static me.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager me;

	[System.Serializable]
	public class Car{
		public int atk;
		public int def;
		public int level;
		public int nitro;
		public bool igot;
		public int cost;
	}

	[System.Serializable]
	public class Stuff{
		public int level;
		public int cost;
	}

	public int money;
	public int incar;
	public Car[] car;
	public Stuff[] stuff;
	public int[] levelStars;
	public int[] igotlvl;

	void Awake () {
		me = this;
	}
}
