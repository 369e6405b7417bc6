using UnityEngine;

public class GUIBehavior : MonoBehaviour
{
	public GaugeBehavior hunger;
	public GaugeBehavior stress;
	public GaugeBehavior povrety;


	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The max is set before the current value, and the casts truncate, so 29.9 hunger shows as
		// 29.
		hunger.setMax(GameHandler.instance.level.hungerMax);
		stress.setMax(GameHandler.instance.level.stressMax);
		povrety.setMax(GameHandler.instance.level.povertyMax);

		hunger.setCur((int)GameHandler.instance.hunger);
		stress.setCur((int)GameHandler.instance.stress);
		povrety.setCur((int)GameHandler.instance.poverty);
	}
}
