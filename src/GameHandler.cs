/*
 * Single shared controller for the player's hunger, stress, poverty and contract count, the
 * per-level difficulty table, and the flags for dialog, phone and pizza scenes. Each frame it
 * plays the tutorial lines first. While no one is talking, hunger rises and stress drifts, with
 * hint text shown. A full hunger meter shows game over, and Space restarts the level. Poverty
 * reaching zero starts the pizza delivery scene, and DoneTalking closes that scene by advancing
 * gameLevel, or closes a phone call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameHandler : MonoBehaviour
{
	public float stress;
	public float hunger; //la perte de faim augmente linéairement avec le temps
	public float poverty;
	public int contract;

	public float timeStart;
	public DialogHandler dialogHandler;
	public GameObject blackScreen;

	[System.Serializable]
	public struct levelDifficulty
	{
		public float stressWin;
		public float stressFactorContract; //taux de stress ajouté si le contrat n'est pas réussi, il faut le diviser par la rémuneration du contrat, la BPS et le poids pour obtenir le taux de gain de stress
		public int stressMax;
		public float hungerLimit;
		public int hungerMax;
		public float povertyLose;
		public int povertyMax;
		public int contractMax;
		public float contractTime;
		public float SpawnRateL;
		public float SpawnRateGrosR, SpawnRatePetitR;
	}
	public int gameLevel;
	public levelDifficulty[] levels;
	/// <summary>
	/// Reads the difficulty entry at gameLevel, so gameLevel must index into levels.
	/// </summary>
	public levelDifficulty level { get { return levels[gameLevel]; } }
	public TextHandler text;

	//Instance
	private static GameHandler m_Instance = null;
	public static GameHandler instance { get { return m_Instance; } }

	//Player
	public PlayerBehavior player;
	public bool pausedPlayer;
	public bool stressedPlayer;
	public bool orderPizza;
	public bool phoneRing;
	public bool answerPhone;
	public float timeOrder;

	//Dialog
	private int dialogueStep;
	public bool isTalking;
	public bool tutorialTrue;
	public bool closePC;
	bool oscillation;

	//object interactive
	public Animator door;

	private bool once;

	void Awake()
	{
		// A second GameHandler removes its own component, so instance keeps the first one.
		if (m_Instance != null)
		{
			Destroy(this);
		}
		else
		{
			m_Instance = this;
		}

		text = FindObjectOfType<TextHandler>();
		stressedPlayer = false;
		orderPizza = false;
		dialogueStep = 0;
		oscillation = false;
		isTalking = false;
		phoneRing = false;
		answerPhone = false;
		closePC = false;
	}
	void Start()
	{
		InitLevel();
		isTalking = true;
		tutorialTrue = true;
	}

	public void InteractionSpaceBar(bool value)
	{
		player.Interaction(value);
	}

	// Update is called once per frame
	void Update()
	{
		if (tutorialTrue) Tutorial();
		if (!isTalking)
		{
			modHunger(Time.deltaTime);
			// The factor is positive below a tenth of stressMax and negative above it, so stress
			// drifts toward stressMax/10; with stressMax 100 and stress 20 it is -1.
			modStress(Time.deltaTime * (1 - 10 * stress / level.stressMax));
			if (hunger > level.hungerLimit)
			{
				// Hunger rises about one unit per second, so the hint is shown during roughly the
				// first second past the limit.
				if (hunger < level.hungerLimit + 1)
				{
					if (poverty == 0)
					{
						instance.text.DisplayFor("I'm quite hungry, I should order a pizza", 5);
					}
					else
					{
						instance.text.DisplayFor("I'm quite hungry, but I don't have enough cash, I should try to finish some contracts as soon as possible", 5);
					}
				}
			}
		}


		// Exact equality works because modHunger clamps hunger to hungerMax.
		if (hunger == level.hungerMax)
		{
			text.StartDialog(new string[] { "Game Over !\n Press 'Space' to start from your last pizza" }, "Activate");
			isTalking = true;
			closePC = true;
			if (Input.GetButtonDown("Activate"))
			{
				isTalking = false;
				closePC = false;
				InitLevel();
				player.transform.position = new Vector3(0, 300, 90);
				text.StartDialog(new string[] { string.Empty }, "Activate");
			}
		}
		if (orderPizza)
		{
			OrderPizza();
		}
		if (hunger > 0.45 * level.hungerMax)
		{
			// Rings only while hunger is between 45% and 45.1% of hungerMax, for example 45 to
			// 45.1 when the max is 100, and never on levels 0 and 3.
			if (hunger < 0.451 * level.hungerMax && gameLevel != 0 && gameLevel != 3)
			{
				timeOrder = Time.time;
				phoneRing = true;
				closePC = true;
				text.StartDialog(new string[] { "My phone is ringing. \nProbably my parents..." }, "Activate");
			}
		}
	}
	public void Tutorial()
	{
		if (Input.GetButtonDown("Activate"))
		{
			dialogueStep++;
		}
		// DialoguePrint reports true after the last line or on Cancel, and that ends the tutorial.
		if (DialoguePrint(dialogHandler.tutorial, dialogueStep))
		{
			isTalking = false;
			tutorialTrue = false;
		}
	}
	public void AnswerPhone()
	{
		// Setting once lets DoneTalking's phone branch run when the call dialog ends.
		once = true;
		answerPhone = true;
		isTalking = true;
		player.transform.position = new Vector3(410, 600, 90);
		instance.text.StartDialog(dialogHandler.dialog.telephone, "Activate");
	}

	IEnumerable OnceAfterHalfSecond()
	{
		yield return new WaitForSeconds(0.5f);
		once = true;
	}

	public void OrderPizza()
	{
		// During the first two seconds the player is moved, the screen goes black and once is
		// cleared for the delivery dialog.
		if (Time.time > timeOrder && Time.time < timeOrder + 2)
		{
			player.transform.position = new Vector3(410, 600, 90);
			blackScreen.SetActive(true);
			isTalking = true;
			once = false;
		}
		// After 2.5 seconds the door opens, stress swings between 10 and 90 at 20 per second, and
		// the delivery dialog starts one time only.
		if (Time.time > timeOrder + 2.5)
		{
			door.SetTrigger("Open");
			if (oscillation)
			{
				modStress(Time.deltaTime * 20);
				if (stress > 90) oscillation = false;
			}
			else
			{
				modStress(-Time.deltaTime * 20);
				if (stress < 10) oscillation = true;
			}
			if (!once)
			{
				once = true;
				player.transform.position = new Vector3(-230, 600, 90);
				instance.text.StartDialog(dialogHandler.dialog.livreur, "Activate");
			}
		}

	}

	public void DoneTalking()
	{

		if (orderPizza && once)
		{
			door.SetTrigger("Close");
			isTalking = false;

			orderPizza = false;

			gameLevel++;
			// Finishing the fifth level, when gameLevel reaches 5, quits the application.
			if (gameLevel == 5)
			{
				Application.Quit(); 
			}
			InitLevel();
			dialogueStep = 0;
			pausedPlayer = false;

		}
		else if (answerPhone && once)
		{
			isTalking = false;
			phoneRing = false;
			closePC = false;
			answerPhone = false;
			pausedPlayer = false;
		}
		// once is cleared on every call, so a later call without a new scene matches neither
		// branch.
		once = false;
	}

	private void Stressed()
	{
		stressedPlayer = true;
		StartCoroutine(StuckWhileStressed());
	}

	private IEnumerator StuckWhileStressed()
	{
		// stressedPlayer stays true until stress falls to 80% of stressMax, checked every 0.1
		// seconds.
		while (stress > 0.8 * level.stressMax)
		{
			yield return new WaitForSeconds(0.1f);
		}
		stressedPlayer = false;
	}
	public void modStress(float value)
	{
		stress += value;
		if (stress > level.stressMax)
		{
			stress = level.stressMax;
			Stressed();
		}
		else if (stress < 0) stress = 0;
	}

	public void modPoverty(float value)
	{
		poverty += value;
		if (poverty > level.povertyMax)
		{
			poverty = level.povertyMax;
		}
		else if (poverty <= 0)
		{
			poverty = 0;
			orderPizza = true;
			timeOrder = Time.time;
			closePC = true;
		}
	}

	public void modHunger(float value)
	{
		hunger += value;
		if (hunger > level.hungerMax)
		{
			hunger = level.hungerMax;
		}
		else if (hunger < 0) hunger = 0;
	}

	void InitLevel()
	{
		hunger = 0;
		poverty = level.povertyMax;
		// Uses integer division, so a stressMax of 95 gives a starting stress of 9.
		stress = level.stressMax / 10;
		closePC = false;
	}

	void LevelUp()
	{
		gameLevel++;
		InitLevel();
	}

	public float SetStressRate(float bps, float pg, float pp, float struc) //renvoie le taux de stress à soustraire à l'échec du contrat
	{
		// Factor 10 with bps 2, pg 1, struc 2 and pp 0.5 gives 10/(2*2) = 2.5.
		return level.stressFactorContract / (bps * (pg + struc * pp));
	}

	public bool DialoguePrint(string[] line, int i)
	{
		if (Input.GetButtonDown("Cancel") || i >= line.Length)
		{
			return true;
		}
		// Shows line i again on each frame until the index moves on.
		text.StartDialog(new string[] { line[i] }, "Activate");
		return false;
	}
}
