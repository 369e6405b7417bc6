/*
 * Creation adds a command space below the last one, linked back to it; UpdateContract, also run on
 * enable, pays once contract reaches contractMax, zeroing it, lowering poverty by povertyLose and
 * raising stress by stressWin, then redraws the bar. The PC closes itself on closePC.
 */
using UnityEngine;

public class WorkingHandler : MonoBehaviour
{
	public float commandsSpeed;
	public float space;
	public GameObject prefab;
	public CommandsBehavior last;
	public BarBehavior bar;

	private void OnEnable()
	{
		UpdateContract();
	}

	void Update()
	{
		if (GameHandler.instance.closePC) gameObject.SetActive(false);
	}

	public void Creation()
	{
		GameObject go = Instantiate(prefab, last.transform.position - new Vector3(0, space), Quaternion.identity, transform);
		CommandsBehavior command = go.GetComponent<CommandsBehavior>();
		command.working = this;
		command.next = last;
		last = command;
	}

	public void UpdateContract()
	{
		GameHandler game = GameHandler.instance;
		if (game.contract >= game.level.contractMax)
		{
			game.contract = 0;
			game.modPoverty(-game.level.povertyLose);
			game.modStress(game.level.stressWin);
		}
		bar.setMax(game.level.contractMax);
		bar.setCur(game.contract);
	}
}
