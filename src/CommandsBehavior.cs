/*
 * Moves one command marker vertically at working's speed, stopping while inside any trigger, and
 * gives it one random direction. The marker whose next is itself is the head. Once its wait has
 * passed, the matching button makes working create a new marker, destroys this one and adds one to
 * the contract count. Any other direction button delays input and spawns a red marker.
 */
using UnityEngine;

public class CommandsBehavior : MonoBehaviour
{
	public WorkingHandler working;
	public CommandsBehavior next;
	public GameObject commands;
	public Rigidbody2D rb;
	private float commandsSpeed;
	public float rand;
	private float speed;
	private Collider other;
	private float distance;
	private string requiredInput;
	private string[] allInput;
	public float waitTime;
	private float timeLead;

	public GameObject red;
	// Start is called before the first frame update
	void Start()
	{
		commandsSpeed = working.commandsSpeed;
		rb = GetComponent<Rigidbody2D>();
		// Values 0 to 3 pick Up, Left, Down or Right below; anything else falls through to Right.
		rand = Mathf.Floor(Random.value * 4);
		speed = commandsSpeed;
		timeLead = 0;

		if (next == this)
			distance = 0;
		else
			distance = working.space * working.space;

		requiredInput = rand == 0 ? "Up" : rand == 1 ? "Left" : rand == 2 ? "Down" : "Right";
		allInput = new string[] { "Up", "Left", "Down", "Right" };

	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		speed = 0;
	}
	private void OnTriggerExit2D(Collider2D collision)
	{
		speed = commandsSpeed;
	}

	// Update is called once per frame
	void Update()
	{
		rb.velocity = new Vector2(0, speed);

		// A null next means the marker ahead is gone, so this one becomes head and its wait starts
		// now.
		if (next == null)
		{
			next = this;
			speed = commandsSpeed;
			distance = 0;
			timeLead = Time.realtimeSinceStartup;
		}
		else
		{
			if (next == this && Time.realtimeSinceStartup > timeLead + waitTime)
			{
				if (Input.GetButtonDown(requiredInput))
				{
					working.Creation();
					Destroy(gameObject);
					GameHandler.instance.contract++;
					working.UpdateContract();
				}
				else
				{
					foreach (string element in allInput)
					{
						if (Input.GetButtonDown(element))
						{
							// A wrong press blocks input for ten wait times; waitTime 0.2 gives 2
							// seconds.
							timeLead = Time.realtimeSinceStartup + 10 * waitTime;
							Instantiate(red, transform.position + new Vector3(0, 80, 0), Quaternion.identity, working.transform);
						}
					}
				}
			}
		}
	}
	private float Distance(Vector2 v)
	{
		return (v.x * v.x + v.y * v.y);
	}
}
