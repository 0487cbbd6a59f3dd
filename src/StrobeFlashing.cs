/*
 * Two seconds after Start, makes the object strobe by switching its scale between the original and
 * zero. The switch is either a hard flip every FlashTime or a smooth lerp whose target toggles
 * every FlashTime.
 */
using UnityEngine;
using System.Collections;

public class StrobeFlashing : MonoBehaviour 
{
	public bool SmoothLerp;
	public float FlashTime;
	public float LerpTime;
	private Transform _transform;
	private Vector3 _originalScale;

	private void Start()
	{
		_transform = transform;
		_originalScale = _transform.localScale;
		RunMethodMaster.Instance.RunFunctionAfterDelay(2f,StartStrobing,false);

	}

	private void StartStrobing()
	{
		if (SmoothLerp)
		{
			// FlashTime is made positive and kept within 0.02 to 100 s, so -0.5 becomes 0.5 and 0
			// becomes 0.02.
			StartCoroutine(LerpLights(Mathf.Clamp(Mathf.Abs(FlashTime),0.02f,100f)));
		}
		else
		{
			StartCoroutine(FlashLights(Mathf.Clamp(Mathf.Abs(FlashTime),0.02f,100f)));
		}
	}

	private IEnumerator LerpLights(float waitTime)
	{
		bool on = false;
		float waitTarget=Time.time+waitTime;
		while (true)
		{
			while (waitTarget > Time.time)
			{
				// Each fixed step moves a fraction of the way toward the target, so the scale
				// approaches zero or the original without exactly reaching it; the first phase
				// heads toward zero.
				_transform.localScale = on? Vector3.Lerp(_transform.localScale,_originalScale,Time.deltaTime*LerpTime) : Vector3.Lerp(_transform.localScale,Vector3.zero,Time.deltaTime*LerpTime);
				yield return new WaitForFixedUpdate();
			}
			waitTarget = Time.time + waitTime;
			on = !on;
		}
	}

	private IEnumerator FlashLights(float waitTime)
	{		
		while (true)
		{
			// The object starts visible and is hidden after one wait, so a full flash cycle lasts
			// twice the wait.
			yield return new WaitForSeconds(waitTime);
			_transform.localScale = Vector3.zero;
			yield return new WaitForSeconds(waitTime);
			_transform.localScale = _originalScale;
		}
	}
}
