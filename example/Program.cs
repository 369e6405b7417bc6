// The start: it does Unity's part for the scripts in src/. It builds the scene in code, plays typed input frame by frame and prints what the screen would show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static GameObject player, hint, pc, leisureL, leisureR, blackScreen;
	public static Text text;

	static void Main()
	{
		Build();
		Play(Console.In, Console.Out);
	}

	/// <summary>
	/// Builds the scene: text, game and dialog handlers, gauges, the player, then the PC and both
	/// leisure screens, each opened by an interaction zone in the room.
	/// </summary>
	public static void Build()
	{
		// Clears all earlier objects, time, input and the quit flag, so Build can run again for
		// each test.
		Engine.Reset();
		GameObject textObject = New(null, 0, 0);
		text = textObject.AddComponent<Text>();
		textObject.AddComponent<TextHandler>().text = text;

		GameObject handlers = New(null, 0, 0);
		GameHandler game = handlers.AddComponent<GameHandler>();
		DialogHandler dialogs = handlers.AddComponent<DialogHandler>();
		game.dialogHandler = dialogs;
		game.levels = new GameHandler.levelDifficulty[5];
		dialogs.dialogs = new DialogHandler.levelDialog[5];
		dialogs.tutorial = new[] { "Home at last. Walk with the arrow keys.", "Work contracts at the PC: type the arrows it asks for.", "Get paid, then order a pizza before you starve." };
		// All five levels share one difficulty; phone lines exist only for zero-based levels 1, 2
		// and 4.
		for (int i = 0; i < game.levels.Length; i++)
		{
			game.levels[i] = new GameHandler.levelDifficulty { stressWin = 35, stressMax = 100, hungerLimit = 60, hungerMax = 100, povertyLose = 25, povertyMax = 100, contractMax = 2, SpawnRateL = 0.5f, SpawnRateGrosR = 0.3f, SpawnRatePetitR = 0.5f };
			dialogs.dialogs[i].livreur = new[] { "Pizza! That makes " + (i + 1) + " today.", "Thanks, see you next time." };
			if (i == 1 || i == 2 || i == 4)
				dialogs.dialogs[i].telephone = new[] { "Mum: Are you eating well, dear?", "Yes mum, I'm working hard." };
		}

		GUIBehavior gui = New(null, 0, 0).AddComponent<GUIBehavior>();
		gui.hunger = Gauge();
		gui.stress = Gauge();
		gui.povrety = Gauge();

		player = New(null, 0, 300, 40, 40, "Player");
		player.AddComponent<Rigidbody2D>();
		game.player = player.AddComponent<PlayerBehavior>();
		game.player.speed = 250;
		// The hint is a child 40 above the player, so it moves with it.
		hint = game.player.spaceBar = New(player.transform, 0, 340);
		hint.SetActive(false);
		game.door = New(null, -230, 650).AddComponent<Animator>();
		blackScreen = game.blackScreen = New(null, 0, 0);
		blackScreen.SetActive(false);

		// Screens start inactive, so their objects take no part in frames until opened.
		pc = New(null, 2000, 0);
		pc.SetActive(false);
		New(pc.transform, 2000, 200, 100, 20);
		WorkingHandler working = pc.AddComponent<WorkingHandler>();
		working.commandsSpeed = 200;
		working.space = 70;
		working.prefab = Prefab(60);
		// The prefab's next points at itself; Engine.Clone remaps such self references, so the
		// first clone's next is that clone.
		CommandsBehavior command = working.prefab.AddComponent<CommandsBehavior>();
		command.working = working;
		command.next = command;
		command.waitTime = 0.2f;
		command.red = Prefab(0);
		command.red.AddComponent<LEDBehavior>();
		// Seeds the queue at y 165; the two Creation calls add commands at 95 and 25, each linked
		// back to the one above, giving three arrows.
		working.last = UnityEngine.Object.Instantiate(working.prefab, new Vector3(2000, 165), Quaternion.identity, pc.transform).GetComponent<CommandsBehavior>();
		working.Creation();
		working.Creation();
		working.bar = New(pc.transform, 2200, 0).AddComponent<BarBehavior>();
		working.bar.barImage = working.bar.gameObject.AddComponent<Image>();
		// This zone at (300,300) opens the PC: one second at Horizontal=1 takes the player from x
		// 0 to 250, and boxes 40 and 100 wide overlap once their centres are less than 70 apart.
		New(null, 300, 300, 100, 100).AddComponent<InteractBehavior>().toActivate = pc;

		leisureL = New(null, 4000, 0);
		leisureL.SetActive(false);
		LeisureL left = leisureL.AddComponent<LeisureL>();
		// An angle of pi/2 gives direction (0,1), so spikes travel straight up.
		left.angleCable = Mathf.PI / 2;
		left.spawnDistance = 300;
		left.spikeSpeed = 300;
		// Lanes lie at x 4000 (a), 4100 (q) and 3900 (z).
		left.a = New(leisureL.transform, 4000, 0);
		left.q = New(leisureL.transform, 4100, 0);
		left.z = New(leisureL.transform, 3900, 0);
		left.light = New(leisureL.transform, 4000, 0, 60, 60);
		left.spikes = New(leisureL.transform, 4000, 0);
		left.prefab = Prefab(20);
		left.prefab.AddComponent<SpikeBehaviour>().stressLose = 5;
		New(null, -300, 300, 100, 100).AddComponent<InteractBehavior>().toActivate = leisureL;

		leisureR = New(null, 6000, 0);
		leisureR.SetActive(false);
		GameObject bips = New(leisureR.transform, 6000, -200);
		leisureR.AddComponent<LeisureR_Activator>().leisureR = bips;
		// Bips spawn at y -200, 200 below the object tagged Player and 400 below the one tagged
		// Finish.
		LeisureR_GameHandler right = bips.AddComponent<LeisureR_GameHandler>();
		right.angleCable = Mathf.PI / 2;
		right.bipSpeed = 150;
		right.stressLose = 10;
		GameObject green = Prefab(0);
		green.AddComponent<LEDBehavior>();
		right.bigBip = Bip(40, green);
		right.smallBip = Bip(20, green);
		New(leisureR.transform, 6000, 0, 60, 30, "Player");
		New(leisureR.transform, 6000, 200, 60, 20, "Finish");
		New(null, 0, 0, 100, 100).AddComponent<InteractBehavior>().toActivate = leisureR;
	}

	/// <summary>
	/// A number runs that many seconds of frames, name=value sets an axis without running a frame,
	/// and any other text is a button pressed for one frame; one status line follows each input
	/// line.
	/// </summary>
	public static void Play(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			string[] axis = line.Trim().Split('=');
			if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			{
				// At the 0.02 s step "0.3" gives 15 frames and "1" gives 50; quitting stops the
				// run midway.
				for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--)
					Engine.Frame();
			}
			else if (axis.Length == 2)
			{
				Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			}
			else
			{
				// Clearing the button after its frame makes GetButtonDown true on that frame only.
				Input.button = line.Trim();
				Engine.Frame();
				Input.button = null;
			}
			output.WriteLine(Status());
		}
	}

	static string Status()
	{
		GameHandler game = GameHandler.instance;
		Vector3 at = player.transform.position;
		string screen = pc.activeSelf ? "PC" : leisureL.activeSelf ? "leisure left" : leisureR.activeSelf ? "leisure right" : "room";
		// Command children with rb set, topmost first, each shown as ^ < v > for rand 0 to 3; the
		// first one is the arrow to press.
		string commands = string.Concat(pc.transform.Cast<Transform>().Select(t => t.GetComponent<CommandsBehavior>())
			.Where(c => c != null && c.rb != null).OrderByDescending(c => c.transform.position.y).Select(c => "^<v>"[(int)c.rand]));
		return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} level={1} hunger={2:0.0} stress={3:0.0} poverty={4:0} contract={5} player=({6:0},{7:0}) screen={8}{9} commands={10} text=\"{11}\"",
			Time.time, game.gameLevel, game.hunger, game.stress, game.poverty, game.contract, at.x, at.y, screen, hint.activeSelf ? " [Space]" : "", commands, text.text.Replace("\n", " "));
	}

	static GameObject New(Transform parent, float x, float y, float width = 0, float height = 0, string tag = null)
	{
		GameObject go = new GameObject { tag = tag };
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y);
		if (width > 0)
			go.AddComponent<Collider2D>().size = new Vector2(width, height);
		return go;
	}

	/// <summary>
	/// Templates stay inactive so their own components never run; a size of 0 gives neither a
	/// collider nor a rigidbody.
	/// </summary>
	static GameObject Prefab(float size, string tag = null)
	{
		GameObject prefab = New(null, 0, 0, size, size, tag);
		prefab.SetActive(false);
		if (size > 0)
			prefab.AddComponent<Rigidbody2D>();
		return prefab;
	}

	static GaugeBehavior Gauge()
	{
		GaugeBehavior gauge = New(null, 0, 0).AddComponent<GaugeBehavior>();
		gauge.bar = gauge.gameObject.AddComponent<RectTransform>();
		return gauge;
	}

	static GameObject Bip(float size, GameObject green)
	{
		LeisureR_BipsBehavior bip = Prefab(size, "GameController").AddComponent<LeisureR_BipsBehavior>();
		bip.sprite = bip.gameObject.AddComponent<SpriteRenderer>();
		// The start sprite and blue are distinct objects, so a bip shows blue only when its
		// renderer holds that very object.
		bip.sprite.sprite = new Sprite();
		bip.blue = new Sprite();
		bip.green = green;
		return bip.gameObject;
	}
}
