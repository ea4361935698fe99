/*
 * Plays the level scene through Scenes.Level and 20 ms engine frames, then checks the scripts'
 * public state. Animal rebuilds the scene, which clears the engine, and runs five frames so every
 * Start has run. Fire copies the animal's missile prefab as Weapon does, but at a chosen spot with
 * a chosen target. Frame counts follow from Program.Run, so Run(0.5f) is 25 updates.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
	static AnimationManager Animal() {
		Scenes.Level();
		Program.Run(0.1f);
		return GameObject.Find("Animal").GetComponent<AnimationManager>();
	}

	static Missile Fire(Vector3 at, GameObject target) {
		var prefab = GameObject.Find("Animal").GetComponent<Weapon>().missile;
		var missile = ((GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity)).GetComponent<Missile>();
		missile.target = target;
		return missile;
	}

	[Fact]
	public void AnimalRoamsToAStartPosIdlesThereAndMovesOnEveryFiveSeconds() {
		var animal = Animal();
		var points = GameObject.FindGameObjectsWithTag("StartPos");
		Assert.Equal("Move", animal.info);
		Assert.Contains(points, p => p.transform.position.Equals(animal.destin));
		// The animal is placed 4 units short of the point: at 3.5 units a second the agent arrives
		// after about 1.14 s, inside the 1.5 s run.
		animal.transform.position = animal.destin + new Vector3(0, 0, 4);
		Program.Run(1.5f);
		Assert.Equal("Idle", animal.info);
		var next = points.First(p => !p.transform.position.Equals(animal.destin));
		// With only the other point left, the next pick is certain; 1.5 s plus 3.5 s makes up the
		// five-second wait.
		animal.StartPos = new[] { next };
		Program.Run(3.5f);
		Assert.Equal("Move", animal.info);
		Assert.Equal(next.transform.position, animal.destin);
	}

	[Fact]
	public void AnimalNearThePlayerStopsFacesItShootsOnceThenMovesOn() {
		var animal = Animal();
		var player = GameObject.Find("Player").transform;
		player.position = animal.transform.position + new Vector3(3, 0, 0);
		Program.Run(0.5f);
		Assert.Equal("Atk", animal.info);
		Assert.Equal(0, animal.navmesh.velocity.magnitude);
		Assert.True(animal.transform.forward.x > 0.99f);
		Assert.Equal(2, easy.me.life);
		player.position = new Vector3(0, 0, -20);
		Program.Run(0.4f);
		Assert.Equal("Move", animal.info);
		Assert.True(animal.navmesh.velocity.magnitude > 0);
	}

	[Fact]
	public void MissileHomesInHitsThePlayerLeavesItsBlastAndIsDestroyed() {
		Animal();
		var missile = Fire(new Vector3(5, 0, -20), GameObject.Find("Player"));
		Program.Run(0.02f);
		// The missile moves 0.4 units in one frame: speed 20 × 0.02 s along z, the forward of its
		// identity rotation, even though the player lies along −x.
		Assert.Equal(-19.6f, missile.transform.position.z, 3);
		Program.Run(0.5f);
		Assert.Equal(2, easy.me.life);
		Assert.Null(GameObject.Find("Missile(Clone)"));
		Assert.NotNull(GameObject.Find("Blast(Clone)"));
		Program.Run(2);
		Assert.Null(GameObject.Find("Blast(Clone)"));
	}

	[Fact]
	public void MissileIgnoresTriggersAndItsOwnTagAndHomesOnlyAQuarterSecond() {
		var animal = Animal();
		Fire(GameObject.Find("End").transform.position, null);
		Fire(animal.transform.position, null);
		var late = Fire(new Vector3(0, 5, 0), null);
		Program.Run(0.3f);
		// The active animal-tagged objects are the animal and the three clones, since the prefab
		// is inactive, so 3 means all three missiles survived; a life of 5 shows none of them hurt
		// the animal.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("animal").Length - 1);
		Assert.Equal(5, animal.life);
		late.target = GameObject.Find("Player");
		Program.Run(0.1f);
		// Given a target only after 0.3 s, the missile keeps facing straight ahead.
		Assert.Equal(Vector3.forward, late.transform.forward);
	}

	[Fact]
	public void AnimalDiesOnItsFifthDamageAndLeavesItsDeadPrefab() {
		var animal = Animal();
		GameObject.Find("Player").transform.position = animal.transform.position + new Vector3(3, 0, 0);
		Program.Run(0.1f);
		// SendMessage passes no argument to the parameterless takedmg, and four hits must not
		// kill.
		for (int i = 0; i < 4; i++) animal.gameObject.SendMessage("takedmg", null, SendMessageOptions.DontRequireReceiver);
		Program.Run(0.02f);
		Assert.NotEqual("Death", animal.info);
		animal.takedmg();
		Program.Run(0.02f);
		Assert.Equal("Death", animal.info);
		Assert.False(animal.collider.enabled);
		Program.Run(1);
		// A speed of 0 holds the death clip where it stopped.
		Assert.Equal(0, animal.animation["death"].speed);
		Assert.Equal(animal.transform.position.y + 1, GameObject.Find("Smoke(Clone)").transform.position.y);
		Assert.Null(GameObject.Find("Animal"));
		Program.Run(1);
		Assert.Null(GameObject.Find("Smoke(Clone)"));
	}

	[Fact]
	public void OtherStatesPlayTheirClipAndReturnToIdle() {
		var animal = Animal();
		animal.navmesh.Stop();
		foreach (var state in new AnimationManager.AnimationHandle[] { animal.Hit, animal.Regen, animal.Shoot }) {
			animal.animationState = state;
			Program.Run(0.5f);
			// info matches the name of the handler method now set as animationState.
			Assert.Equal(state.Method.Name, animal.info);
			Program.Run(0.5f);
			Assert.Equal("Idle", animal.info);
		}
		animal.animationState = animal.Fun;
		Program.Run(1);
		Assert.Equal("Fun", animal.info);
	}

	[Fact]
	public void IamHitUntagsTheAnimalKillsItAndScores() {
		var animal = Animal();
		animal.IamHit();
		Program.Run(0.02f);
		Assert.Equal("Untagged", animal.tag);
		Assert.Equal("Death", animal.info);
		Assert.Equal(1, easy.me.score);
	}

	[Fact]
	public void PlayerHitTakesALifeAndTheLastLoadsTheMenu() {
		Animal();
		easy.me.Player_hit();
		easy.me.Player_hit();
		// Two hits leave one life; the third reaches 0 and loads level, which is CarSelect in this
		// scene.
		Assert.Equal("Level", Application.loadedLevelName);
		easy.me.Player_hit();
		Assert.Equal("CarSelect", Application.loadedLevelName);
	}

	[Fact]
	public void ReachingTheEndLoadsTheMenuAfterAWait() {
		Animal();
		var end = GameObject.Find("End");
		// Scenes never sets End_obj, so a script must have filled it during the first frames.
		Assert.Same(end, easy.me.End_obj);
		GameObject.Find("Player").transform.position = end.transform.position;
		Program.Run(1);
		// The level is still Level after 1 s and has changed by 2.5 s, which covers the two-second
		// wait in finish.
		Assert.Equal("Level", Application.loadedLevelName);
		Program.Run(1.5f);
		Assert.Equal("CarSelect", Application.loadedLevelName);
	}

	[Fact]
	public void ArrowFollowsTheCameraAndPointsLevelAtTheFinish() {
		Animal();
		GameObject.Find("Main Camera").transform.position = new Vector3(5, 0, 0);
		GameObject.Find("End").transform.position = new Vector3(5, 10, -60);
		Program.Run(0.02f);
		var arrow = GameObject.Find("Arrow").transform;
		Assert.Equal(new Vector3(5, 0, 0), arrow.root.position);
		// End is raised 10 units, yet forward.y is 0: the arrow points level, straight along −z
		// from x = 5.
		Assert.Equal(0, arrow.forward.y, 3);
		Assert.Equal(-1, arrow.forward.z, 3);
	}

	[Fact]
	public void ClickPushesRigidbodiesWithinTheRadiusAwayFromIt() {
		Animal();
		var rocks = UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		rocks[0].transform.position = new Vector3(100, 0, 0);
		rocks[1].transform.position = new Vector3(10, 0, 0);
		var before = rocks.Select(r => r.velocity).ToArray();
		Input.Press(0, Vector3.zero);
		Program.Run(0.02f);
		Assert.Equal(before[0], rocks[0].velocity);
		// The click at screen (0, 0, 0) maps to the camera's position at the origin. The rock at
		// 100 lies outside radius 50; the one at 10 gains 10 × (1 − 10/50) = 8 along x. The rocks
		// already have a drift velocity, so only the change is compared.
		Assert.Equal(8, (rocks[1].velocity - before[1]).x, 3);
	}

	[Fact]
	public void RocksDriftInTheXYPlaneAndSpinAboutZ() {
		Animal();
		var rock = GameObject.Find("Rock").GetComponent<Rigidbody>();
		Assert.True(Math.Abs(rock.velocity.x) <= 5 && Math.Abs(rock.velocity.y) <= 5 && rock.velocity.z == 0);
		Assert.True(rock.velocity.magnitude > 0 && Math.Abs(rock.angularVelocity.z) <= 2.5f);
		Assert.Equal(0, rock.angularVelocity.x + rock.angularVelocity.y);
	}

	[Fact]
	public void FlyTurnsAndMovesTowardItsTargetAndDrawsTheLineInDebug() {
		Animal();
		var bird = GameObject.Find("Bird").GetComponent<Fly>();
		var stdout = Console.Out;
		var console = new StringWriter();
		Console.SetOut(console);
		bird.debug = true;
		Program.Run(1, bird.UpdateMove);
		Console.SetOut(stdout);
		// A forwardSpeed of 2 for 1 s puts the bird 2 units from its start at (0, 10, 0).
		Assert.Equal(2, Vector3.Distance(new Vector3(0, 10, 0), bird.transform.position), 0.1f);
		Assert.True(bird.transform.forward.x > 0.3f);
		// Debug.DrawLine writes a line of text here, so the drawn line is read from the captured
		// console output.
		Assert.Contains("line (", console.ToString());
	}
}
