/*
 * Trigger zone that offers the player an interaction. Entering or leaving the zone shows or hides
 * the space-bar prompt. Activate turns on toActivate and pauses the player. Cancel or Activate
 * turns it off again, and all input is ignored while someone is talking.
 */
using UnityEngine;

public class InteractBehavior : MonoBehaviour
{
	public GameObject toActivate;

	bool close;
	bool activated;
	public bool dontStop;

	// Start is called before the first frame update
	void Start()
	{
		toActivate.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (!activated && !close && collision.gameObject.tag == "Player")
		{
			close = true;
			GameHandler.instance.InteractionSpaceBar(true);
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (!activated && close && collision.gameObject.tag == "Player")
		{
			close = false;
			GameHandler.instance.InteractionSpaceBar(false);
		}
	}
	// Update is called once per frame
	void Update()
	{
		if (!GameHandler.instance.isTalking)
		{
			if (!activated && close && Input.GetButtonDown("Activate"))
			{
				toActivate.SetActive(true);
				activated = true;
				GameHandler.instance.pausedPlayer = true;
				GameHandler.instance.InteractionSpaceBar(false);
				// With dontStop, Cancel runs in the same frame, so the object is enabled, then
				// disabled, and the player is unpaused.
				if (dontStop) Cancel();
			}
			else if (activated && close && (Input.GetButtonDown("Cancel") || Input.GetButtonDown("Activate")))
			{
				Cancel();
			}
			// Runs every frame the player is stressed, whether or not anything is active, and this
			// also shows the prompt again.
			if (GameHandler.instance.stressedPlayer)
			{
				Cancel();
			}
		}
	}
	public void Cancel()
	{
		toActivate.SetActive(false);
		activated = false;
		GameHandler.instance.pausedPlayer = false;
		GameHandler.instance.InteractionSpaceBar(true);
	}
}
