/*
 * Queues combat animations, plays them (ending the move by default) and reports whether it is
 * animating.
 */
using System.Collections.Generic;

public interface ICombatAnimationController
{
	bool isAnimating { get; }
	void QueueAnimations(List<ICombatAnimationParams> queuedAnimations);
	void PlayAnimations(bool endMove = true);
	void Update();
}
