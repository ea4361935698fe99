// The two scenes, as Unity would load them from their scene files: just the objects that the
// scripts look up, with the values an inspector would hold.
using UnityEngine;

public static class Scenes {
	public static void Level() {
		// Load must come first: it empties the engine's object list, so anything made before it
		// would be lost.
		Load("Level");
		// The MainCamera tag is how Camera.main finds this camera.
		var camera = Make("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		var blast = camera.AddComponent<ExplotionAtMouseclick>();
		blast.force = 10;
		blast.radius = 50;
		Make("Player", "Player", new Vector3(0, 0, -20)).AddComponent<Collider>().radius = 1;
		Make("North", "StartPos", new Vector3(20, 0, 30));
		Make("West", "StartPos", new Vector3(-20, 0, 30));
		Animal();
		// Tagged Finish, with a trigger of radius 2; added to the player's radius of 1, it fires
		// once the two are less than 3 units apart.
		var end = Make("End", "Finish", new Vector3(0, 0, -60));
		end.AddComponent<End>();
		var gate = end.AddComponent<Collider>();
		gate.isTrigger = true;
		gate.radius = 2;
		var arrow = Make("Arrow", "Untagged", new Vector3(0, -1, 2));
		arrow.AddComponent<flechelook>();
		// Parenting keeps the arrow's world position, so the arrow sits (0, -1, 2) from Arrow Root
		// at the origin and follows it.
		arrow.transform.parent = Make("Arrow Root").transform;
		for (int i = 0; i < 2; i++) {
			// The rocks sit at x = -2 and x = 2 and are both named Rock; Find returns the one made
			// first.
			var rock = Make("Rock", "Untagged", new Vector3(4 * i - 2, 0, 0));
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<Drifter>();
		}
		var fly = Make("Bird", "Untagged", new Vector3(0, 10, 0)).AddComponent<Fly>();
		fly.targetPosition = new Vector3(10, 10, 10);
		fly.forwardSpeed = 2;
		fly.angularSpeed = 2;
		// Made last; level is the scene easy loads when the lives run out or its finish coroutine
		// ends.
		Make("Game").AddComponent<easy>().level = "CarSelect";
	}

	static void Animal() {
		var animal = Make("Animal", "animal", new Vector3(0, 0, 20));
		animal.AddComponent<NavMeshAgent>();
		animal.AddComponent<Animation>();
		animal.AddComponent<Collider>().radius = 1;
		// The missile prefab is tagged animal like its shooter. Its components get their Awake as
		// they are added, and it is deactivated only afterwards, so only the active copies that
		// Weapon instantiates fly and collide.
		var missile = Make("Missile", "animal", Vector3.zero);
		missile.AddComponent<Collider>().isTrigger = true;
		var flight = missile.AddComponent<Missile>();
		flight.speed = 20;
		flight.homming = true;
		flight.prefab_destroy = Prefab("Blast");
		missile.SetActive(false);
		animal.AddComponent<Weapon>().missile = missile;
		// Added after the components above, so any lookup of them in its Awake, which AddComponent
		// calls at once, finds them.
		var manager = animal.AddComponent<AnimationManager>();
		manager.move = "move";
		manager.idle = "idle";
		manager.atk = "atk";
		manager.death = "death";
		manager.hit = "hit";
		manager.regen = "regen";
		manager.shoot = "shoot";
		manager.fun = "fun";
		manager.son = manager.son_regen = animal.AddComponent<AudioSource>();
		manager.dead_prefab = Prefab("Smoke");
	}

	public static void CarSelect() {
		Load("CarSelect");
		var manager = Make("GameManager").AddComponent<GameManager>();
		manager.money = 1000;
		manager.stuff = new[] { new GameManager.Stuff { cost = 100 }, new GameManager.Stuff { cost = 100 }, new GameManager.Stuff { cost = 150 }, new GameManager.Stuff { cost = 200 } };
		// Car 0 is owned with its stats; car 1 is for sale at 400, against 1000 money.
		manager.car = new[] { new GameManager.Car { atk = 1, level = 2, igot = true }, new GameManager.Car { cost = 400 } };
		manager.igotlvl = new[] { 0, 250 };
		manager.levelStars = new[] { 3, 0 };
		foreach (var name in new[] { "cash", "info0", "info1", "info2", "info3" }) Make(name).AddComponent<EasyFontTextMesh>();
		// Plain objects whose only role is to be found by name as a touch's picked object.
		foreach (var name in new[] { "select_menu", "0", "1", "2", "3", "droite", "gauche", "buy", "readybt" }) Make(name);
		var menu = Make("Menu").AddComponent<menuboost>();
		menu.txt = Make("txt").AddComponent<EasyFontTextMesh>();
		menu.level = "Level";
		menu.pagecount = 2;
	}

	static void Load(string level) {
		Engine.Clear();
		Application.LoadLevel(level);
	}

	static GameObject Make(string name, string tag = "Untagged", Vector3 position = default) {
		var made = new GameObject(name) { tag = tag };
		made.transform.position = position;
		return made;
	}

	// A prefab stays out of the scene until it is instantiated.
	static GameObject Prefab(string name) {
		var prefab = Make(name);
		prefab.SetActive(false);
		return prefab;
	}
}
