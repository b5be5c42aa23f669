using System;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Raises Events.TIMER every delay milliseconds of game time once started, checked on each
	/// Tick. repeatCount 0 repeats until stop; n stops after the n-th TIMER.
	/// </summary>
	public class Timer : EventDispatcher
	{
		private float _delay;
		private int _repeatCount;
		private int _currentCount = 0;
		private bool _running = false;
		private float _startTime = 0f;
		private Dispatcher.Method _frameMethod;

		public Timer(float delay) : this(delay, 0)
		{
		}

		public Timer(float delay, int repeatCount)
		{
			_delay = delay;
			_repeatCount = repeatCount;
			_frameMethod = new Dispatcher.Method(enterFrame);
		}

		public void start()
		{
			if(_running)
			{
				return;
			}
			_running = true;
			_startTime = Time.time;
			addEventListener(Events.ENTER_FRAME, _frameMethod);
		}

		public void stop()
		{
			_running = false;
			removeEventListener(Events.ENTER_FRAME, _frameMethod);
		}

		/// <summary>
		/// Begins the period again from now and clears the count; a running timer keeps running.
		/// </summary>
		public void reset()
		{
			_currentCount = 0;
			_startTime = Time.time;
		}

		public bool running
		{
			get { return _running; }
		}

		public float delay
		{
			get { return _delay; }
			set { _delay = value; }
		}

		public int currentCount
		{
			get { return _currentCount; }
		}

		private void enterFrame(Events evt)
		{
			if(!_running)
			{
				return;
			}
			float now = Time.time;
			float period = _delay / 1000f;
			if(now - _startTime < period)
			{
				return;
			}
			// One TIMER a frame at most; a period shorter than the frame does not pile up.
			_startTime += period;
			if(now - _startTime >= period)
			{
				_startTime = now;
			}
			_currentCount++;
			if(_repeatCount > 0 && _currentCount >= _repeatCount)
			{
				stop();
			}
			Events timerEvent = new Events();
			timerEvent.type = Events.TIMER;
			timerEvent.target = this;
			timerEvent.data.put("count", _currentCount);
			dispatch(timerEvent);
		}
	}
}
