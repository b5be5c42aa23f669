using System;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// The frame clock. Every dispatcher hands its ENTER_FRAME listeners to this one object; each
	/// tick queues them all and then drains the shared dispatch queue, so the frame's listeners and
	/// everything they dispatch run before tick returns.
	/// </summary>
	public class Tick : EventDispatcher
	{
		private static Tick _instance;

		private int _count = 0;
		private float _time = 0f;

		public Tick()
		{
			// Lets EventDispatcher keep ENTER_FRAME listeners in this object's own map.
			id = "Tick";
		}

		public static Tick instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new Tick();
				}
				return _instance;
			}
		}

		public void tick(float time)
		{
			_count++;
			_time = time;
			Events evt = new Events();
			evt.type = Events.ENTER_FRAME;
			evt.target = this;
			evt.data.put("time", time);
			dispatch(evt);
			EventDispatcher.runMethod(time);
		}

		/// <summary>
		/// Ticks run so far.
		/// </summary>
		public int count
		{
			get { return _count; }
		}

		/// <summary>
		/// The time handed to the last tick.
		/// </summary>
		public float time
		{
			get { return _time; }
		}
	}
}
