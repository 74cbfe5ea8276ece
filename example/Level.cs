// Does the engine's part for a level, as a Unity scene and player would: builds the level's objects
// from the scripts with their inspector values, runs frames on typed input and shows the texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Level
{
	static List<Text> texts = new List<Text>();
	static Dictionary<Text, string> shown = new Dictionary<Text, string>();

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, float size = 1)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.localScale = Vector3.one * size;
		return g;
	}

	static Text Label(GameObject g, string text = null)
	{
		var label = g.AddComponent<Text>();
		label.text = text;
		texts.Add(label);
		return label;
	}

	static void Catcher(string name, Package.BoxColors color, float y, float z)
	{
		var g = Make(name, 0, y, z, 2);
		g.AddComponent<PackageCatcher>().boxColor = color;
		g.AddComponent<BoxCollider>().isTrigger = true;
	}

	static GameObject Instruction(string name, string text, string axis, GameObject next)
	{
		var g = Make(name);
		Label(g, text);
		var instruction = g.AddComponent<InstructionScript>();
		instruction.AxisName = axis;
		instruction.InstructionToActivate = next;
		instruction.KillDelay = 2;
		g.SetActive(false);
		return g;
	}

	// Builds one level; every level name has the same layout, and its end screen names the other.
	public static void Build(string name)
	{
		var scoreObject = Make("Score");
		scoreObject.tag = "Score";
		var score = scoreObject.AddComponent<Score>();
		var today = Make("LevelScore");
		var overall = Make("TotalScore");
		today.transform.SetParent(scoreObject.transform);
		overall.transform.SetParent(scoreObject.transform);
		score.levelScoreText = Label(today);
		score.totalScoreText = Label(overall);

		// The box prefab, parked far from everything.
		var box = Make("Box", 0, -100, 0);
		box.layer = 8;
		box.tag = "Package";
		box.AddComponent<Package>();
		box.AddComponent<Rigidbody>();
		box.AddComponent<BoxCollider>();
		box.AddComponent<Renderer>();

		// A conveyor from z -10 to 10, boxes spawning over its start, passing player 1 at z -3.
		var spawner = Make("Spawner", 0, 0, -9);
		spawner.AddComponent<BoxMaker>().prefab = box;
		spawner.AddComponent<BoxScheduler>().Commands = new List<BoxCommand> {
			new BoxCommand { StartTime = 1, Duration = 1.5f, Frequency = 1, BoxColor = Package.BoxColors.Red, BoxSize = Package.BoxSizes.small },
			new BoxCommand { StartTime = 1.5f, Duration = 0.5f, Frequency = 1, BoxSize = Package.BoxSizes.large },
		};
		var conveyor = Make("Conveyor");
		conveyor.transform.localScale = new Vector3(1, 0.2f, 20);
		conveyor.AddComponent<Conveyor>().speed = 0.05f;
		conveyor.AddComponent<BoxCollider>();
		Catcher("RedCatcher", Package.BoxColors.Red, 2.5f, 0);
		Catcher("BlueCatcher", Package.BoxColors.Blue, 0, 11);

		var button = Make("DiverterButton", -0.8f, 0.5f, -2, 0.2f);
		button.layer = 9;
		button.AddComponent<BoxCollider>();
		button.AddComponent<DiverterButton>().diverterJoint = button.AddComponent<HingeJoint>();

		var manager = Make("Players").AddComponent<CharacterManager>();
		manager.Players = new List<GameObject>();
		for (var i = 1; i <= 4; i++)
		{
			var player = Make("Player" + i, 3 * (i - 1), 0, -3);
			player.AddComponent<ThirdPersonUserControl>().PlayerIndex = i;
			player.AddComponent<CharacterInteract>().throwPower = 10;
			player.SetActive(i == 1);
			manager.Players.Add(player);
		}

		var moving = Make("Mover", 5, 0, 5);
		moving.AddComponent<Rigidbody>();
		moving.AddComponent<mover>();

		var second = Instruction("Instruction2", "Push up or down to walk.", "Vertical1", null);
		var first = Instruction("Instruction1", "Push left or right to walk.", "Horizontal1", second);
		Make("StartMenu").AddComponent<StartMenu>().firstInstruction = first;

		var end = Make("EndOfLevel");
		var screen = end.AddComponent<EndOfLevelScreen>();
		screen.text = Label(end);
		screen.LevelName = name == "Level1" ? "Level2" : "Level1";
		end.SetActive(false);
		var timer = Make("Timer").AddComponent<EndOfLevelTimer>();
		timer.text = Label(timer.gameObject);
		timer.ObjectToActivate = end;
		timer.timeLimit = 12;
	}

	// A line is one frame: its words the buttons held, Name=value words the axes. A line that is only
	// a number N runs N frames with nothing held.
	public static void Main()
	{
		Engine.LevelBuilder = Build;
		Application.LoadLevel("Level1");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 1 && int.TryParse(words[0], out frames))
				words = new string[0];
			else
				frames = 1;
			var axes = words.Where(w => w.Contains("="))
				.ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture));
			var buttons = words.Where(w => !w.Contains("=")).ToList();
			for (var i = 0; i < frames; i++) Engine.Frame(buttons, axes);
			foreach (var text in texts.Where(t => t.gameObject.activeInHierarchy))
			{
				string last;
				shown.TryGetValue(text, out last);
				if (text.text == last) continue;
				Console.WriteLine(text.name + ": " + text.text);
				shown[text] = text.text;
			}
		}
	}
}
