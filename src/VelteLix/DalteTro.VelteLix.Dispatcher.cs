/*
 * Wraps one multicast delegate event; dispatch calls every subscriber immediately, doing nothing
 * when none exist.
 */
namespace VelteLix
{
	/**
	 * 事件内部处理工具
	 * */
	
	public class Dispatcher
	{
		public delegate void Method(Events evt);
		
		public event Method events;		//事件指针
		
		public Dispatcher()
		{

		}
		
		public void dispatch(Events evt)
		{
			if(events != null) 
			{
				events(evt); 
			}
		}
	}
}
