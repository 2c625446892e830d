/*
 * Shows an integer in a sprite font, optionally prefixed with "+". setTextDirect jumps to a value,
 * while setText sets a target that Update approaches each frame.
 */
using UnityEngine;

/// <summary>
/// A number shown in a font; setText counts to the new value over a short time.
/// </summary>
public class IncrementalText : MonoBehaviour
{
	public exSpriteFont label;
	public bool displayPlus;
	private const float COUNT_TIME = 1f;

	private float currentValue;
	private int targetValue;
	private float speed;

	public void setTextDirect(int pValue)
	{
		targetValue = pValue;
		currentValue = pValue;
		show();
	}

	public void setText(int pValue)
	{
		targetValue = pValue;
		// The speed covers the whole gap in COUNT_TIME, at least 1 unit per second; counting from
		// 0 to 250 runs at 250 per second.
		speed = Mathf.Max(1f, Mathf.Abs(pValue - currentValue) / COUNT_TIME);
	}

	public bool isSuperiorToZero()
	{
		// The value is truncated, so 0.9 still counts as not above zero.
		return (int)currentValue > 0;
	}

	void Update()
	{
		if (currentValue != targetValue)
		{
			float lStep = speed * Time.deltaTime;
			// Snaps to the target when within one step, so it never overshoots.
			currentValue = Mathf.Abs(targetValue - currentValue) <= lStep ? targetValue : currentValue + Mathf.Sign(targetValue - currentValue) * lStep;
			show();
		}
	}

	private void show()
	{
		label.text = (displayPlus ? "+" : string.Empty) + ((int)currentValue).ToString();
	}
}
