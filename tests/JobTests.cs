/*
 * Drives the level that Level.Build lays out through whole engine frames, with buttons given by
 * name, and checks the scores, positions, flags and texts that the game's scripts leave. The
 * engine keeps its scene in static fields, so the constructor resets it and the tests run one at a
 * time. Each test starts from a fresh Level1 after one frame in which the start menu has paused
 * time, so most tests press Start first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Package;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game, through the level that Level builds and the engine's frames.
public class JobTests
{
	public JobTests()
	{
		Engine.Reset();
		Engine.LevelBuilder = Level.Build;
		Application.LoadLevel("Level1");
		Run(1);
	}

	/// <summary>
	/// Each frame gets a new, empty axis table, so every axis reads zero. A button held over
	/// several frames counts as pressed only on the first, because GetButtonDown compares with the
	/// frame before.
	/// </summary>
	static void Run(int frames, params string[] held)
	{
		for (var i = 0; i < frames; i++) Engine.Frame(held, new Dictionary<string, float>());
	}

	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	static Score Score { get { return Find<Score>("Score"); } }
	/// <summary>
	/// The prefab is also tagged Package but is named Box, so only clones, which Instantiate names
	/// Box(Clone), are counted.
	/// </summary>
	static GameObject[] Boxes() { return GameObject.FindGameObjectsWithTag("Package").Where(g => g.name == "Box(Clone)").ToArray(); }

	static Package Spawn(BoxColors color, BoxSizes size, float x, float y, float z)
	{
		var box = (GameObject)Object.Instantiate(GameObject.Find("Box"), new Vector3(x, y, z), Quaternion.identity);
		var package = box.GetComponent<Package>();
		package.SetBoxColor(color);
		package.SetBoxSize(size);
		return package;
	}

	[Fact]
	public void SchedulerSpawnsEveryCommandsBoxesAndChargesThem()
	{
		Run(1, "Start");
		// The Start frame adds no time while paused, so Time.time is 0.02 + 45 × 0.02 = 0.92 s,
		// short of the first command's StartTime of 1; ten more frames bring it to 1.12 s.
		Run(45);
		Assert.Empty(Boxes());
		Run(10);
		var red = Boxes().Single().GetComponent<Package>();
		Assert.Equal(Color.red, red.GetComponent<Renderer>().material.color);
		Assert.Equal(0.2f, red.transform.localScale.x);
		Assert.Equal(1, red.GetComponent<Rigidbody>().mass);
		Run(30);
		var blue = Boxes().Last().GetComponent<Package>();
		Assert.Equal(BoxColors.Blue, blue.BoxColor);
		Assert.Equal(15, blue.GetComponent<Rigidbody>().mass);
		Assert.Equal(-11, Score.totalScore);
		Run(150);
		Assert.Equal(3, Boxes().Length);
		Assert.Equal(-12, Score.levelScore);
	}

	[Fact]
	public void CatcherPaysBackItsColourChargesAnotherAndTakesTheBox()
	{
		Run(1, "Start");
		// The box is placed at the red catcher's centre, y 2.5 and z 0, so the trigger meets it on
		// the next frame.
		var caught = Spawn(BoxColors.Red, BoxSizes.large, 0, 2.5f, 0);
		Run(1);
		Assert.Equal(10, Score.levelScore);
		Assert.False(caught.gameObject.activeInHierarchy);
		var wrong = Spawn(BoxColors.Blue, BoxSizes.tall, 0, 2.5f, 0);
		Run(1);
		Assert.Equal(8, Score.totalScore);
		Assert.False(wrong.gameObject.activeInHierarchy);
	}

	[Fact]
	public void NextLevelKeepsTheFirstScoreWithTodaysRatingReset()
	{
		var score = Score;
		score.levelScore = 5;
		score.totalScore = 7;
		Application.LoadLevel("Level2");
		Run(2);
		// Building Level2 makes a second Score; the test expects the first object to survive the
		// load as the only one tagged Score.
		Assert.Same(score, Score);
		Assert.Single(GameObject.FindGameObjectsWithTag("Score"));
		Assert.Equal(0, score.levelScore);
		Assert.Equal(7, score.totalScore);
		Assert.Equal("Today's Performance Rating: 0", score.levelScoreText.text);
		Run(1, "Start");
		Spawn(BoxColors.Red, BoxSizes.small, 0, 2.5f, 0);
		Run(1);
		Assert.Equal(1, score.levelScore);
	}

	[Fact]
	public void ConveyorMovesABoxOnItBySpeedEachStep()
	{
		Run(1, "Start");
		var box = Spawn(BoxColors.Red, BoxSizes.small, 0, 0, -5);
		// This matches two frames at the conveyor speed of 0.05 that Level sets: -5 + 0.1.
		Run(2);
		Assert.Equal(-4.9f, box.transform.position.z, 4);
	}

	[Fact]
	public void ColourButtonGrabsTheFirstBoxOfItsColourAndThrowsIt()
	{
		Run(1, "Start");
		var red = Spawn(BoxColors.Red, BoxSizes.small, 0.8f, 0, -2);
		var blue = Spawn(BoxColors.Blue, BoxSizes.small, 0.8f, 0, -1.5f);
		Run(1, "Blue1");
		Assert.True(blue.GetComponent<Rigidbody>().isKinematic);
		Assert.False(blue.GetComponent<BoxCollider>().enabled);
		Assert.False(red.GetComponent<Rigidbody>().isKinematic);
		// The frame without Blue1 lets the next press count as a new GetButtonDown.
		Run(1);
		Run(1, "Blue1");
		var body = blue.GetComponent<Rigidbody>();
		Assert.False(body.isKinematic);
		Assert.True(blue.GetComponent<BoxCollider>().enabled);
		// This matches Level's throwPower of 10 applied as an impulse to a small box of mass 1,
		// along the player's forward z.
		Assert.Equal(10, body.velocity.z, 4);
		Run(1, "Red1");
		Assert.True(red.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void YellowFlipsTheDiverterInReachAndBack()
	{
		var joint = Find<HingeJoint>("DiverterButton");
		Run(1, "Yellow1");
		Assert.True(joint.useMotor);
		Run(1);
		Run(1, "Yellow1");
		Assert.False(joint.useMotor);
	}

	[Fact]
	public void StartMenuPausesUntilStartThenShowsTheFirstInstruction()
	{
		Assert.Equal(0, Time.timeScale);
		var menu = Find<StartMenu>("StartMenu");
		GameObject.Find("Player1").SetActive(false); // its Start button resumes time too
		Run(1, "Start");
		Assert.True(menu.firstInstruction.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("StartMenu"));
	}

	[Fact]
	public void InstructionWaitsForItsAxisThenShowsTheNextAndGoes()
	{
		Run(1, "Start");
		Run(5);
		var first = Find<InstructionScript>("Instruction1");
		Assert.False(first.InstructionToActivate.activeSelf);
		Engine.Frame(new string[0], new Dictionary<string, float> { { "Horizontal1", -1 } });
		Assert.True(first.InstructionToActivate.activeSelf);
		// KillDelay is 2 s. After the axis frame and 95 more, 1.92 s have passed and the object
		// remains; ten more frames reach 2.12 s.
		Run(95);
		Assert.NotNull(GameObject.Find("Instruction1"));
		Run(10);
		Assert.Null(GameObject.Find("Instruction1"));
	}

	[Fact]
	public void StartNActivatesPlayerNAndResumesTime()
	{
		var players = Find<CharacterManager>("Players").Players;
		Run(1, "Start2");
		Assert.True(players[1].activeSelf);
		Assert.False(players[2].activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TimerCountsDownThenShowsTheEndScreenAndPauses()
	{
		var timer = Find<EndOfLevelTimer>("Timer");
		Run(1, "Start");
		// Time.time is now 1.02 s: 0.02 from the constructor's frame before the pause, nothing
		// from the Start frame, whose deltaTime was fixed while paused, and 50 × 0.02. 12 − 1.02
		// gives the expected 10.98.
		Run(50);
		Assert.Equal("10.98", timer.text.text);
		Assert.False(timer.ObjectToActivate.activeSelf);
		Run(550);
		Assert.True(timer.ObjectToActivate.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EndScreenShowsBothRatingsAndReleasingStartLoadsItsLevel()
	{
		var end = Find<EndOfLevelTimer>("Timer").ObjectToActivate;
		Score.totalScore = 50;
		Run(1, "Start");
		Run(600);
		var text = end.GetComponent<EndOfLevelScreen>().text.text;
		Assert.Contains("Today's Performance Rating: " + Score.levelScore, text);
		Assert.Contains("This Weeks Performance rating: " + Score.totalScore, text);
		// Pressing Start leaves the screen up; only the next frame, in which Start is released,
		// loads the level.
		Run(1, "Start");
		Assert.True(end.activeInHierarchy);
		Run(1);
		Assert.False(end.activeInHierarchy);
		// The reload built Level2, whose end screen names Level1.
		Assert.Equal("Level1", Find<EndOfLevelTimer>("Timer").ObjectToActivate.GetComponent<EndOfLevelScreen>().LevelName);
	}

	[Fact]
	public void MoverMovesItsBodyAlongZEachFrame()
	{
		var mover = GameObject.Find("Mover").transform;
		var z = mover.position.z;
		Run(1);
		Assert.Equal(z + 0.01f, mover.position.z, 4);
	}
}
