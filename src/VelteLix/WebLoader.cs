using System;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Loads one url with WWW. When it finishes, COMPLETE carries "url" and "web" (the WWW), or
	/// ERROR carries "url", "web" and "error"; the loader watches it on each Tick, so listeners
	/// added just after load still hear the result.
	/// </summary>
	public class WebLoader : EventDispatcher
	{
		private WWW _www;
		private string _url = string.Empty;
		private Dispatcher.Method _frameMethod;

		public WebLoader()
		{
			_frameMethod = new Dispatcher.Method(enterFrame);
		}

		public void load(string url)
		{
			close();
			_url = StringUtil.chgSpace(url);
			try
			{
				_www = new WWW(_url);
			}
			catch(Exception e)
			{
				_www = null;
				Events evt = new Events();
				evt.type = Events.ERROR;
				evt.target = this;
				evt.data.put("url", _url);
				evt.data.put("error", e.Message);
				dispatch(evt);
				return;
			}
			addEventListener(Events.ENTER_FRAME, _frameMethod);
		}

		/// <summary>
		/// Stops watching the current load; its result is not reported.
		/// </summary>
		public void close()
		{
			removeEventListener(Events.ENTER_FRAME, _frameMethod);
			_www = null;
		}

		public string url
		{
			get { return _url; }
		}

		public WWW web
		{
			get { return _www; }
		}

		private void enterFrame(Events e)
		{
			if(_www == null || !_www.isDone)
			{
				return;
			}
			WWW www = _www;
			close();
			Events evt = new Events();
			evt.data.put("url", _url);
			evt.data.put("web", www);
			if(string.IsNullOrEmpty(www.error))
			{
				evt.type = Events.COMPLETE;
			}
			else
			{
				evt.type = Events.ERROR;
				evt.data.put("error", www.error);
			}
			evt.target = this;
			dispatch(evt);
		}
	}
}
