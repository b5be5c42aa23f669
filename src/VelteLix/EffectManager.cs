/*
 * Expires timed effects. A 200 ms timer, started in the constructor of the lazily created
 * singleton, frees and drops each registered EffectPlayer once getTimer shows that its lifetime
 * has passed.
 */
namespace VelteLix
{
	public class EffectManager : EventDispatcher
	{
		private Timer _timer;
		System.Collections.Generic.List<EffectPlayer> _effectList = new System.Collections.Generic.List<EffectPlayer>();

		#region public
		public EffectManager()
		{
			_timer = new Timer(200, 0);	// 5fps
			_timer.addEventListener(Events.TIMER, new Dispatcher.Method(timerHandler));
			_timer.start();
		}
		private static EffectManager _instance = null;
		public static EffectManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new EffectManager();
				}
				return _instance;
			}
		}

		private void timerHandler(Events evt)
		{
			if (_effectList == null || _effectList.Count == 0)
			{
				return;
			}
			EffectPlayer player = null;
			float now = getTimer();
			for (int i = 0; i < _effectList.Count; i++)
			{
				player = _effectList[i];
				if (player == null)
				{
					continue;
				}
				if (now - player.startTime > player.lifeTime)
				{
					player.free();
					_effectList.Remove(player);
					// i-- revisits the index that now holds the next player. Example: startTime
					// 1000, lifeTime 500 and now 1600 give 600 > 500, so the player is freed.
					i--;
				}
			}
		}

		public void addEffect(EffectPlayer player, float lifeTime)
		{
			player.lifeTime = lifeTime;
			// lifeTime is measured in getTimer units, counted from this call.
			player.startTime = getTimer();
			_effectList.Add(player);
		}

		public void removeEffect(EffectPlayer player)
		{
			_effectList.Remove(player);
		}

		private void update(Events evt)
		{

		}
		#endregion
	}
}
