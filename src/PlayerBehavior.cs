/*
 * Moves the player by setting its Rigidbody2D velocity to speed times the two axes, or to zero
 * while GameHandler reports talking, paused or stressed; Activate answers a ringing phone, and
 * Interaction shows or hides the hint.
 */
using UnityEngine;

public class PlayerBehavior : MonoBehaviour
{
	public float speed;
	public GameObject spaceBar;
	Rigidbody2D rb;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		GameHandler game = GameHandler.instance;
		if (game.isTalking || game.pausedPlayer || game.stressedPlayer)
			rb.velocity = new Vector2(0, 0);
		else
			rb.velocity = speed * new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

		if (game.phoneRing && !game.answerPhone && Input.GetButtonDown("Activate"))
		{
			game.AnswerPhone();
		}
	}

	public void Interaction(bool value)
	{
		spaceBar.SetActive(value);
	}
}
