/*
 * Draws a UI Image as a fill bar whose fill amount and vertical offset both follow
 * curValue/maxValue, redrawn on Awake and by each setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarBehavior : MonoBehaviour
{
	public Image barImage;

	private int maxValue = 100;
	private int curValue = 30;
	private int height = 460;

	void Awake()
	{
		UpdateDraw();
	}

	void UpdateDraw()
	{
		barImage.fillAmount = getDrawRatio();
		// Shifts the image by height*(1-drawRatio); at drawRatio 0.335 it moves up about 306
		// units.
		barImage.transform.localPosition = new Vector2(0, height * (1 - getDrawRatio()));
	}

	public float getRatio()
	{
		return (float)curValue / maxValue;
	}

	private float getDrawRatio()
	{
		// Keeps a 5% floor so an empty bar still shows; ratio 0.3 gives 0.95*0.3+0.05 = 0.335.
		return 0.95f * getRatio() + 0.05f;
	}

	public void setMax(int value)
	{
		maxValue = value;
		curValue = value;
		UpdateDraw();
	}

	public void setCur(int value)
	{
		curValue = value;
		UpdateDraw();
	}
}
