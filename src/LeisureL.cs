/*
 * Light-and-spike minigame. A, Q and Z move the light onto one of three anchors. Spikes appear
 * spawnRate times per second at a point spawnDistance back along the cable angle, shifted by one
 * lane, and all of them are destroyed when the game is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeisureL : MonoBehaviour
{
	public float angleCable;
	public float spawnDistance;
	public float spawnRate;
	public GameObject light;
	float timeLastSpawn;
	public GameObject a, q, z;
	Vector3 spawnPos;
	Vector3 spawnPosDecalage;
	public float spikeSpeed;
	public GameObject spikes;
	public GameObject prefab;

	// Start is called before the first frame update
	void Start()
	{
		timeLastSpawn = 0;
		// Cos and Sin take angleCable in radians.
		spawnPos = a.transform.position - spawnDistance * new Vector3(Mathf.Cos(angleCable), Mathf.Sin(angleCable));
		// The a-to-q offset is the spacing between lanes.
		spawnPosDecalage = q.transform.position - a.transform.position;
	}
	private void OnEnable()
	{
		light.transform.position = a.transform.position;
		// The spawn rate is read again from the current level on each enable.
		spawnRate = GameHandler.instance.level.SpawnRateL;
	}
	private void OnDisable()
	{
		// Children are gathered into a list first, and only then destroyed.
		List<GameObject> all = new List<GameObject>();
		foreach (Transform child in spikes.transform)
		{
			all.Add(child.gameObject);
		}
		all.ForEach(child => Destroy(child));
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetButtonDown("A")) light.transform.position = a.transform.position;
		if (Input.GetButtonDown("Q")) light.transform.position = q.transform.position;
		if (Input.GetButtonDown("Z")) light.transform.position = z.transform.position;
		// Waits 1/spawnRate seconds between spawns; a rate of 2 spawns every 0.5 seconds.
		if (Time.time > 1 / spawnRate + timeLastSpawn)
		{

			timeLastSpawn = Time.time;
			float rand = Random.value;

			// Floor(rand*3-1) gives -1, 0 or 1 (2 only when rand is exactly 1), which picks the
			// lane offset.
			GameObject go = Instantiate(prefab, spawnPos + Mathf.Floor(rand * 3 - 1) * spawnPosDecalage, Quaternion.identity, spikes.transform);
			SpikeBehaviour spike = go.GetComponent<SpikeBehaviour>();
			spike.leisureLeft = this.GetComponent<LeisureL>();
		}
	}
}
