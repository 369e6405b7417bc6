/*
 * One bip moving along the cable at leisureRight's speed. A Finish trigger removes it. Inside the
 * Player zone it turns blue and records the player's position, and Backspace there lowers stress
 * by an amount that depends on distance, then spawns a green marker. Touching a bip ahead makes it
 * suspended, which blocks Backspace until that bip is gone or has passed through.
 */
using UnityEngine;
using UnityEngine.Events;

public class LeisureR_BipsBehavior : MonoBehaviour
{
	public LeisureR_GameHandler leisureRight;
	float bipSpeed;
	float angleCable;
	Rigidbody2D rb;
	float angle;
	bool trigger;
	public GameObject bipAvant, bipOther;
	public bool suspendu;
	public float height;
	public bool through;
	public float distanceRate;
	public GameObject green;
	public Sprite blue;
	public SpriteRenderer sprite;
	Sprite smallSprite;
	Vector3 backPosition;

	// Start is called before the first frame update
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		angleCable = leisureRight.angleCable;
		bipSpeed = leisureRight.bipSpeed;
		angle = angleCable * Mathf.PI / 180;
		trigger = false;
		suspendu = false;
		// 3000 starts above any bip position, so the first bip found ahead is always recorded.
		height = 3000;
		through = false;
	}

	void Awake()
	{
		// Awake runs before Start, so the original sprite is stored before any swap to blue.
		smallSprite = sprite.sprite;
	}

	// Update is called once per frame
	void Update()
	{

		// Cos and Sin take angleCable directly, as radians.
		rb.velocity = bipSpeed * new Vector2(Mathf.Cos(angleCable), Mathf.Sin(angleCable));
		if (trigger && Input.GetButtonDown("Backspace") && !suspendu)
		{
			// Takes the fourth root of the Euclidean distance to the entry point; a distance of 81
			// gives 3, and cos(3π/12) ≈ 0.707 lowers stress by about 1.06 times stressLose, while
			// a distance of 1296 gives 6 and no change.
			float distance = Mathf.Sqrt(Mathf.Sqrt((transform.position.x - backPosition.x) * (transform.position.x - backPosition.x) + (backPosition.y - transform.position.y) * (backPosition.y - transform.position.y)));
			GameHandler.instance.modStress(-1.5f * leisureRight.stressLose * Mathf.Cos(distance * Mathf.PI / 12));
			Destroy(gameObject);
			Instantiate(green, transform.position, Quaternion.identity, leisureRight.transform);
		}
		else if (suspendu)
		{
			// The bip is released when the bip ahead is destroyed or has left the player zone.
			if (bipAvant == null || bipAvant.GetComponent<LeisureR_BipsBehavior>().through)
			{
				suspendu = false;
			}
		}

	}
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Finish")
		{
			Destroy(gameObject);
		}
		else if (collision.gameObject.tag == "Player")
		{
			trigger = true;
			sprite.sprite = blue;
			backPosition = collision.gameObject.transform.position;
		}
		else if (collision.gameObject.tag == "GameController")
		{
			bipOther = collision.gameObject;
			if (bipOther.transform.position.y > transform.position.y)
			{
				// Only a bip lower than the one already recorded replaces it, so bipAvant stays
				// the nearest one ahead.
				if (bipOther.transform.position.y < height)
				{
					suspendu = true;
					bipAvant = bipOther;
					height = bipAvant.transform.position.y;
				}
			}
		}
	}
	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			trigger = false;
			// Marks this bip as passed, and that releases any bip suspended behind it.
			through = true;
			sprite.sprite = smallSprite;
		}
	}
}
