/*
 * Pairs an Events value with the Dispatcher.Method bound to it.
 */
namespace VelteLix
{
	public class EventBean
	{
		public Events events;
		public Dispatcher.Method method;
	}
}
