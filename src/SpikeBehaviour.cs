/*
 * Each frame pushes the spike at its LeisureL's spikeSpeed along angleCable; touching that
 * LeisureL's light lowers stress by stressLose and destroys the spike.
 */
using UnityEngine;

public class SpikeBehaviour : MonoBehaviour
{
	public LeisureL leisureLeft;
	public float stressLose;

	void Update()
	{
		GetComponent<Rigidbody2D>().velocity = leisureLeft.spikeSpeed * new Vector2(Mathf.Cos(leisureLeft.angleCable), Mathf.Sin(leisureLeft.angleCable));
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == leisureLeft.light)
		{
			GameHandler.instance.modStress(-stressLose);
			Destroy(gameObject);
		}
	}
}
