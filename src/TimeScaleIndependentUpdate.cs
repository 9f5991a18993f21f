/*
 * Measures each frame's real elapsed time, unaffected by Time.timeScale, and exposes it as
 * DeltaTime for subclasses and for a coroutine wait built on it. When shouldPauseWithGame is set,
 * a game pause makes the delta zero.
 */
using System.Collections;
using UnityEngine;

public class TimeScaleIndependentUpdate : MonoBehaviour
{
	private float _previousTimeSinceStartup;

    public bool shouldPauseWithGame = true;

    public float DeltaTime { get; private set; }

	protected virtual void Awake()
	{
		_previousTimeSinceStartup = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
		float currentTimeSinceStartup = Time.realtimeSinceStartup;
		DeltaTime = currentTimeSinceStartup - _previousTimeSinceStartup;
		_previousTimeSinceStartup = currentTimeSinceStartup;

		// A negative delta is logged and treated as zero.
		if (DeltaTime < 0)
		{
			Debug.LogWarning(string.Format("Delta time was less than zero, discarding (delta time was {0})", DeltaTime));
			DeltaTime = 0;
		}

		if (shouldPauseWithGame && GameModel.IsPaused)
		{
			DeltaTime = 0;
		}
	}

	public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
	{
		var elapsedTime = 0f;

		while (elapsedTime < seconds)
		{
			yield return null;
			// The wait adds only DeltaTime, so paused frames add nothing and the wait lasts longer
			// by the pause. It relies on this component's Update running every frame.
			elapsedTime += DeltaTime;
		}
	}
}
