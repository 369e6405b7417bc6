/*
 * Sizes a RectTransform gauge to width 120+ratio*420, so ratio 0.5 gives 330; each setter redraws
 * only when its value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeBehavior : MonoBehaviour
{
	public RectTransform bar;

	private int value = 30;
	private int maxValue = 100;

	void Awake()
	{
		UpdateDraw();
	}

	void UpdateDraw()
	{
		bar.sizeDelta = new Vector2(120 + getRatio() * 420, 120);
	}

	public float getRatio()
	{
		return (float)value / maxValue;
	}

	public void setCur(int _value)
	{
		if (value != _value)
		{
			value = _value;
			UpdateDraw();
		}
	}

	public void setMax(int _value)
	{
		if (maxValue != _value)
		{
			maxValue = _value;
			UpdateDraw();
		}
	}
}
