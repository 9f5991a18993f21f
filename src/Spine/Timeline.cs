/*
 * Contract for applying a timeline to a skeleton between lastTime and time, adding events and
 * weighting by alpha.
 */
using System.Collections.Generic;

namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
