// The start: plays Unity's part. It loads the level and plays the player through it, then the
// garage menu with four taps, as the touch library would send them, and prints what happens.
using System;
using UnityEngine;

public static class Program {
	static void Main() {
		// The level runs first; each scene begins with Engine.Clear, so nothing from the level
		// carries over into the menu.
		PlayLevel();
		PlayMenu();
	}

	static void PlayLevel() {
		Scenes.Level();
		var player = GameObject.Find("Player").transform;
		var animal = GameObject.Find("Animal").GetComponent<AnimationManager>();
		var bird = GameObject.Find("Bird").GetComponent<Fly>();
		// The host calls the bird's UpdateMove through Run, once per frame and just before each
		// engine step.
		Action fly = () => bird.UpdateMove();
		Run(1, fly);
		Console.WriteLine("The animal roams: " + animal.info + " at " + animal.transform.position);
		player.position = animal.transform.position + new Vector3(3, 0, 0);
		Run(0.5f, fly);
		Console.WriteLine("The player passes it: " + animal.info + "; player lives " + easy.me.life);
		animal.IamHit();
		Run(2, fly);
		Console.WriteLine("Run over: " + animal.info + "; score " + easy.me.score + "; body gone " + (GameObject.Find("Animal") == null));
		// Press holds button 0 for one frame only, because Engine.Step resets the button at the
		// end of every frame; Run(0.02f) is exactly that one frame.
		Input.Press(0, Vector3.zero);
		Run(0.02f, fly);
		Console.WriteLine("Click: a rock flies off at " + GameObject.Find("Rock").GetComponent<Rigidbody>().velocity);
		player.position = GameObject.Find("End").transform.position;
		Run(2.5f, fly);
		Console.WriteLine("Bird at " + bird.transform.position + "; arrow faces " + GameObject.Find("Arrow").transform.forward);
		Console.WriteLine("Finish: level loaded " + Application.loadedLevelName);
	}

	static void PlayMenu() {
		Scenes.CarSelect();
		// These frames run first, so each menu script has had its Start, which the engine calls on
		// a script's first frame.
		Run(0.6f);
		Tap("0");
		Console.WriteLine("Upgrade slot 0: cash " + Text("cash") + ", bars " + Text("info0"));
		Tap("droite");
		Run(1.6f);
		Console.WriteLine("Page " + GameObject.Find("Menu").GetComponent<menuboost>().page);
		Tap("buy");
		Console.WriteLine("Buy: car 1 owned " + GameManager.me.car[1].igot + ", money " + GameManager.me.money);
		Tap("readybt");
		Console.WriteLine("Ready: " + Text("txt") + ", level loaded " + Application.loadedLevelName);
	}

	// Frames of 20 ms, with what other code does each frame.
	public static void Run(float seconds, Action eachFrame = null) {
		// The 0.001 margin stops float drift in t from adding a frame: without it, a sum of 0.02
		// steps that lands just under seconds would run one frame more than seconds / 0.02.
		for (float t = 0; t < seconds - 0.001f; t += 0.02f) {
			eachFrame?.Invoke();
			Engine.Step(0.02f);
		}
	}

	public static void Tap(string name) {
		// Find returns null when the named object is absent or inactive, and the gesture then
		// carries no picked object; the message reaches every script on Menu that has
		// On_TouchStart.
		GameObject.Find("Menu").SendMessage("On_TouchStart", new Gesture { pickObject = GameObject.Find(name) }, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Throws NullReferenceException when no active object has that name or the object has no
	/// EasyFontTextMesh.
	/// </summary>
	public static string Text(string name) => GameObject.Find(name).GetComponent<EasyFontTextMesh>().Text;
}
