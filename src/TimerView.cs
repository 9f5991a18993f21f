/*
 * Counts a turn down on each UpdateTimer call and shows what is left as the image fill, fading
 * toward red once 35 percent or less remains. Init sets the duration, StartTimer arms the timer
 * with a callback and StopTimer disarms it. Ticks do nothing while the timer is disarmed or a
 * tutorial is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerView : MonoBehaviour
{
	private const float LERP_DURATION = 1.0f;

	private Image _timerImage;

	private float _totalTime;
	private float _currentTime;

	private System.Action _onTimeUpCallback;

	private bool _active;

	float lerpTime = 0f;
	Color timerBarColor;

	void Awake ()
	{
		_timerImage = GetComponent<Image>();
		_timerImage.fillAmount = 1;
		timerBarColor = _timerImage.color;
	}
	
	private void Reset()
	{
		_currentTime = _totalTime;
		_timerImage.fillAmount = 1;
	}

	public void Init ( float totalTime )
	{
		_totalTime = totalTime;
		_active = false;

		Reset();
	}
	
	public void StartTimer( System.Action onTimeUpCallback )
	{
		Reset ();

		_onTimeUpCallback = onTimeUpCallback;
		_active = true;
	}

	public void StopTimer()
	{
		_onTimeUpCallback = null;
		_active = false;
	}

	public void UpdateTimer()
	{
		bool inTutorial = SystemModel.TutorialController.IsTutorialActive();
		
		if ( (!_active) || (inTutorial) )
		{
			return;
		}

		// The time is clamped at zero, so once it runs out the callback fires on every later tick
		// until StopTimer is called.
		_currentTime = Mathf.Max( _currentTime - Time.deltaTime, 0 );
		
		_timerImage.fillAmount = _currentTime / _totalTime;

		if(_timerImage.fillAmount <= 0.35f + Mathf.Epsilon)
		{
			_timerImage.color = Color.Lerp(timerBarColor, Color.red, lerpTime);
			// lerpTime grows by one per LERP_DURATION seconds, so the bar is fully red one second
			// after crossing the threshold.
			lerpTime += (Time.deltaTime / LERP_DURATION);
		}		
		else
		{
			lerpTime = 0;
			_timerImage.color = timerBarColor;
		}

		if ( _timerImage.fillAmount <= 0 )
		{
			if ( _onTimeUpCallback != null )
			{
				_onTimeUpCallback();
			}
		}
	}
}
