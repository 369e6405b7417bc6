using UnityEngine;

public class DialogHandler : MonoBehaviour
{
	public string[] tutorial;
	/// <summary>
	/// This is indexed by the current game level, so dialogs needs one entry per level.
	/// </summary>
	public levelDialog dialog { get { return dialogs[GameHandler.instance.gameLevel]; } }

	[System.Serializable]
	public struct levelDialog
	{
		public string[] telephone;
		public string[] livreur;
	}

	public levelDialog[] dialogs;

	// Start is called before the first frame update
	void Start()
	{

	}

	public void GetNextLine()
	{

	}
}
