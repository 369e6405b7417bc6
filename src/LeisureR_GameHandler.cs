/*
 * Spawns big and small bips as its children at its own position, each on a period of one over the
 * level's spawn rate, read on enable, and destroys them all on disable. A rate of 0.5 gives a bip
 * about every 2 s; a rate of 0 gives an infinite period, so none spawn.
 */
using UnityEngine;

public class LeisureR_GameHandler : MonoBehaviour
{
	public float angleCable;
	public float bipSpeed;
	public float stressLose;
	public GameObject bigBip, smallBip;
	float spawnRateGros, spawnRatePetit;
	float timeLastGros, timeLastPetit;

	private void OnEnable()
	{
		spawnRateGros = GameHandler.instance.level.SpawnRateGrosR;
		spawnRatePetit = GameHandler.instance.level.SpawnRatePetitR;
	}
	private void OnDisable()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

	void Update()
	{
		if (Time.time > 1 / spawnRateGros + timeLastGros)
		{
			timeLastGros = Time.time;
			Spawn(bigBip);
		}
		if (Time.time > 1 / spawnRatePetit + timeLastPetit)
		{
			timeLastPetit = Time.time;
			Spawn(smallBip);
		}
	}

	void Spawn(GameObject prefab)
	{
		GameObject go = Instantiate(prefab, transform.position, Quaternion.identity, transform);
		go.GetComponent<LeisureR_BipsBehavior>().leisureRight = this;
	}
}
