/*
 * StartDialog shows lines one per press of the given button, then clears the text and calls
 * GameHandler.DoneTalking; DisplayFor shows a message for some seconds and drops any dialog. An
 * empty dialog array throws at its first line.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextHandler : MonoBehaviour
{
	public Text text;

	string[] lines;
	int line;
	string button;
	float clearTime;

	public void StartDialog(string[] dialog, string next)
	{
		lines = dialog;
		line = 0;
		button = next;
		text.text = lines[0];
	}

	public void DisplayFor(string shown, float seconds)
	{
		lines = null;
		text.text = shown;
		clearTime = Time.time + seconds;
	}

	void Update()
	{
		if (lines == null)
		{
			if (Time.time > clearTime) text.text = string.Empty;
		}
		else if (Input.GetButtonDown(button))
		{
			line++;
			if (line < lines.Length)
			{
				text.text = lines[line];
			}
			else
			{
				lines = null;
				text.text = string.Empty;
				GameHandler.instance.DoneTalking();
			}
		}
	}
}
