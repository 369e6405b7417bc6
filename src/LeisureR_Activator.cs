using UnityEngine;

public class LeisureR_Activator : MonoBehaviour
{
	public GameObject leisureR;


	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	private void OnEnable()
	{
		// leisureR follows this object's active state.
		leisureR.SetActive(true);
	}
	private void OnDisable()
	{
		leisureR.SetActive(false);
	}
}
