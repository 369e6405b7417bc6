/*
 * Removes its own GameObject 0.3 seconds after it wakes or is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LEDBehavior : MonoBehaviour
{
	public LEDBehavior()
	{

	}

	public void Awake()
	{
		StartCoroutine(Shine());
	}
	public void OnEnable()
	{
		StartCoroutine(Shine());
	}

	public IEnumerator Shine()
	{
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
}
