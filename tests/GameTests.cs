/*
 * Scripted runs: each test calls Program.Build, feeds lines through Program.Play and checks
 * GameHandler.instance, scene objects and the shown text. Because Program and Engine hold static
 * state, every test starts with Build; helpers parse the status lines Play prints, chiefly the
 * leading command arrow, to press the right key.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static GameHandler game => GameHandler.instance;

	static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		Program.Play(new StringReader(string.Join("\n", lines)), output);
		return output.ToString();
	}

	/// <summary>
	/// Maps the first arrow after commands= to its button name, moved on by shift: '^' gives Up, or
	/// Left with shift 1, which is a wrong arrow.
	/// </summary>
	static string Arrow(string status, int shift = 0) => "Up Left Down Right".Split()[("^<v>".IndexOf(status.Split("commands=")[1][0]) + shift) % 4];

	/// <summary>
	/// Each round waits, then presses the arrow now leading; each correct arrow adds one contract.
	/// </summary>
	static void Work(int arrows, string wait = "0.3")
	{
		for (int i = 0; i < arrows; i++)
			Run(Arrow(Run(wait)));
	}

	static int Count<T>(Transform parent) => parent.Cast<Transform>().Count(child => child.GetComponent<T>() != null);

	[Fact]
	public void GaugesFollowHungerStressAndPoverty()
	{
		Program.Build();
		Run("Cancel", "30");
		GUIBehavior gui = UnityEngine.Object.FindObjectOfType<GUIBehavior>();
		// Width is 120 plus 4.2 per point: poverty 100 gives 540, and stress 10 gives 162.
		Assert.Equal(120 + (int)game.hunger * 4.2f, gui.hunger.bar.sizeDelta.x, 2);
		Assert.Equal(120 + 10 * 4.2f, gui.stress.bar.sizeDelta.x, 2);
		Assert.Equal(540, gui.povrety.bar.sizeDelta.x, 2);
	}

	[Fact]
	public void TutorialShowsLineByLineAndHoldsHungerUntilItEnds()
	{
		Program.Build();
		string[] tutorial = game.dialogHandler.tutorial;
		Run("5");
		Assert.Equal(tutorial[0], Program.text.text);
		Run("Activate");
		Assert.Equal(tutorial[1], Program.text.text);
		// Hunger stays 0 during the tutorial and grows by over 0.9 in the second after it ends,
		// whether by its last line or by Cancel.
		Assert.Equal(0, game.hunger);
		Run("Activate", "Activate", "1");
		Assert.Equal("", Program.text.text);
		Assert.True(game.hunger > 0.9f);

		Program.Build();
		Run("Activate", "Cancel", "1");
		Assert.True(game.hunger > 0.9f);
	}

	[Fact]
	public void HungerWarningShowsForFiveSeconds()
	{
		Program.Build();
		// Hunger reaches hungerLimit 60 about 60 s in; the warning still shows 4.4 s later and is
		// gone 2 s after that.
		Run("Cancel", "60.5", "4.4");
		Assert.Contains("I don't have enough cash", Program.text.text);
		Run("2");
		Assert.Equal("", Program.text.text);
	}

	[Fact]
	public void GameOverStopsHungerAndActivateRestartsTheLevel()
	{
		Program.Build();
		Run("Cancel", "Horizontal=1", "101", "Horizontal=0", "2");
		Assert.StartsWith("Game Over", Program.text.text);
		Assert.Equal(100, game.hunger);
		Run("Activate");
		Assert.Equal(0, game.hunger);
		Assert.Equal(100, game.poverty);
		Assert.Equal(new Vector3(0, 300, 90), Program.player.transform.position);
	}

	[Fact]
	public void PlayerUsesThePcAndStandsStillWhilePausedOrStressed()
	{
		Program.Build();
		Transform player = Program.player.transform;
		Run("Cancel", "Horizontal=1", "1", "Horizontal=0");
		Assert.True(Program.hint.activeSelf);
		Run("Activate", "Horizontal=1");
		float x = player.position.x;
		Run("1");
		Assert.True(Program.pc.activeSelf);
		Assert.Equal(x, player.position.x);
		Run("Cancel", "0.2", "Horizontal=0");
		Assert.False(Program.pc.activeSelf);
		Assert.True(player.position.x > x);
		Run("Activate");
		Assert.True(Program.pc.activeSelf);

		// Six arrows make three payouts at contractMax 2, adding 3 × 35 to stress 10, beyond
		// stressMax 100: the PC closes and the player is held for a few seconds.
		Work(6);
		Run("Horizontal=1");
		x = player.position.x;
		Run("1");
		Assert.False(Program.pc.activeSelf);
		Assert.True(game.stressedPlayer);
		Assert.Equal(x, player.position.x);
		Run("4");
		Assert.False(game.stressedPlayer);
		Assert.True(player.position.x > x);
	}

	[Fact]
	public void LeadingCommandTakesItsArrowAndAWrongArrowFlashesAndWaits()
	{
		Program.Build();
		string queue = Run("Cancel", "Horizontal=1", "1", "Horizontal=0", "Activate", "0.3").Split("commands=").Last().Substring(0, 3);
		Work(1);
		Assert.Equal(1, game.contract);
		Assert.Equal(0.5f, Program.pc.GetComponent<WorkingHandler>().bar.getRatio());
		string status = Run("0.3");
		Assert.Contains("commands=" + queue.Substring(1), status);

		// A wrong arrow lights one LED, and the right arrow is ignored until the LED goes; then
		// the second contract pays out: poverty 100 − 25 = 75.
		Run(Arrow(status, 1));
		Assert.Equal(1, Count<LEDBehavior>(Program.pc.transform));
		Run(Arrow(status));
		Assert.Equal(1, game.contract);
		Run("0.4");
		Assert.Equal(0, Count<LEDBehavior>(Program.pc.transform));
		Run("2", Arrow(status));
		Assert.Equal(0, game.contract);
		Assert.Equal(75, game.poverty);
	}

	[Fact]
	public void PaidContractsBringThePizzaAndTheNextLevelsUntilTheGameQuits()
	{
		Program.Build();
		Run("Cancel", "Horizontal=1", "1", "Horizontal=0", "Activate");
		for (int level = 0; level < 5; level++)
		{
			// Eight arrows give four payouts of povertyLose 25, emptying poverty; 3 s later the
			// delivery plays, and two presses end its two lines.
			Work(8, "2");
			Assert.Equal(0, game.poverty);
			Run("3");
			Assert.False(Program.pc.activeSelf);
			Assert.True(Program.blackScreen.activeSelf);
			Assert.Equal("Open", game.door.trigger);
			Assert.Equal(game.dialogHandler.dialogs[level].livreur[0], Program.text.text);
			Run("Activate", "Activate");
			Assert.Equal(level + 1, game.gameLevel);
			Assert.Equal("Close", game.door.trigger);
			Run("Activate");
		}
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PhoneRingsOnLevelOneClosesThePcAndIsAnswered()
	{
		Program.Build();
		Run("Cancel");
		// Build gives level 1 phone lines but level 3 none; hunger holds during the call and
		// resumes after its last line.
		game.gameLevel = 1;
		Run("Horizontal=1", "1", "Horizontal=0", "Activate", "45");
		Assert.False(Program.pc.activeSelf);
		Assert.StartsWith("My phone is ringing", Program.text.text);
		Run("Activate");
		Assert.Equal(new Vector3(410, 600, 90), Program.player.transform.position);
		Assert.Equal(game.dialogHandler.dialog.telephone[0], Program.text.text);
		float hunger = game.hunger;
		Run("Activate", "1");
		Assert.Equal(hunger, game.hunger);
		Run("Activate", "1");
		Assert.False(game.phoneRing);
		Assert.True(game.hunger > hunger);

		Program.Build();
		Run("Cancel");
		game.gameLevel = 3;
		Run("46");
		Assert.False(game.phoneRing);
	}

	[Fact]
	public void SpikeOnTheLightsLaneLowersStressAndClosingClearsThem()
	{
		Program.Build();
		LeisureL left = Program.leisureL.GetComponent<LeisureL>();
		GameObject[] lanes = { left.z, left.a, left.q };
		string[] keys = { "Z", "A", "Q" };
		// Maps the newest spike's x to a lane: 3900 → 0 (z), 4000 → 1 (a), 4100 → 2 (q).
		int Lane() => (int)System.MathF.Round((left.spikes.transform.Cast<Transform>().Last().position.x - 3900) / 100);
		Run("Cancel", "Horizontal=-1", "1", "Horizontal=0", "Activate", "1.2");
		// The next lane's key moves the light away, so the spike misses and stress stays 10; the
		// key for the spike's own lane later lowers stress.
		Run(keys[(Lane() + 1) % 3], "1.5");
		Assert.Equal(lanes[(Lane() + 1) % 3].transform.position, left.light.transform.position);
		Assert.Equal(10, game.stress);
		Run("0.5");
		Run(keys[Lane()], "1.5");
		Assert.True(game.stress < 10);
		Run("Cancel");
		Assert.Equal(0, Count<SpikeBehaviour>(left.spikes.transform));
	}

	[Fact]
	public void BlueBipHitWithBackspaceLowersStressAndClosingClearsTheBips()
	{
		Program.Build();
		Transform bips = Program.leisureR.GetComponent<LeisureR_Activator>().leisureR.transform;
		Run("Cancel", "Vertical=-1", "1", "Vertical=0", "Activate");
		// Polls for at most 300 × 0.02 = 6 s until some bip shows its blue sprite.
		for (int i = 0; i < 300 && !bips.Cast<Transform>().Any(bip => bip.GetComponent<SpriteRenderer>().sprite == bip.GetComponent<LeisureR_BipsBehavior>().blue); i++)
			Run("0.02");
		Run("Backspace");
		Assert.True(game.stress < 10);
		Assert.Equal(1, Count<LEDBehavior>(bips));
		Run("0.4");
		Assert.Equal(0, Count<LEDBehavior>(bips));
		Run("5");
		Assert.DoesNotContain(bips.Cast<Transform>(), bip => bip.position.y > 200);
		Run("Cancel");
		Assert.False(bips.gameObject.activeSelf);
		Assert.Empty(bips.Cast<Transform>());
	}

	[Fact]
	public void BipRightBehindAnotherCannotBeHitUntilTheOneAheadHasGone()
	{
		Program.Build();
		Transform bips = Program.leisureR.GetComponent<LeisureR_Activator>().leisureR.transform;
		Run("Cancel");
		// Periods of 1/0.5 = 2 s and 1/0.48 ≈ 2.083 s: the first big bip spawns just after 2 s and
		// the first small one a few frames later, right behind it.
		game.levels[0].SpawnRatePetitR = 0.48f;
		game.levels[0].SpawnRateGrosR = 0.5f;
		Run("Vertical=-1", "1", "Vertical=0", "Activate", "2.3");
		LeisureR_BipsBehavior behind = bips.Cast<Transform>().Select(bip => bip.GetComponent<LeisureR_BipsBehavior>()).Single(bip => bip.suspendu);
		Assert.Equal(behind.blue, behind.sprite.sprite);
		// Backspace takes only the bip ahead; the one behind stays blue and goes on the next
		// press.
		Run("Backspace");
		Assert.Equal(1, Count<LeisureR_BipsBehavior>(bips));
		Assert.True(behind != null);
		Assert.Equal(behind.blue, behind.sprite.sprite);
		Run("0.02", "Backspace");
		Assert.Equal(0, Count<LeisureR_BipsBehavior>(bips));
	}
}
