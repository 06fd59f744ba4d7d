/*
 * Interface whose one method, Apply, takes a skeleton, last and current times, an event list and
 * alpha.
 */
namespace Spine {
public interface Timeline {
	void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
}
}
