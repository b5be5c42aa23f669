using System;
using System.Collections;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// The web view and web requests. request fetches a url with WWW and raises
	/// REQUEST_URL_COMPLETE ("url", "response") or REQUEST_URL_ERROR ("url", "error"). open loads a
	/// page into the view and raises WEB_VIEW_LOAD_START, then WEB_VIEW_LOAD_COMPLETE or
	/// WEB_VIEW_LOAD_ERROR, each with "url"; MainTick hands on the same callbacks from a native
	/// view.
	/// </summary>
	public class Web : EventDispatcher
	{
		private static Web _instance;

		private bool _isOpen = false;
		private bool _isShow = false;
		private string _viewUrl = string.Empty;
		private WebLoader _viewLoader;

		public Web()
		{
		}

		public static Web instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new Web();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Fetches url; the method ("GET" or "POST") is kept in the result as "method".
		/// </summary>
		public void request(string url, string method)
		{
			WebLoader loader = new WebLoader();
			Dispatcher.Method back = null;
			back = delegate(Events evt)
			{
				loader.removeEventListener(Events.COMPLETE, back);
				loader.removeEventListener(Events.ERROR, back);
				Events result = new Events();
				result.data.put("url", evt.data.get("url"));
				result.data.put("method", method);
				WWW www = evt.data.get("web") as WWW;
				if(evt.type == Events.COMPLETE)
				{
					result.data.put("response", www == null ? string.Empty : www.text);
					requestUrlComplete(result);
				}
				else
				{
					result.data.put("error", evt.data.get("error"));
					requestUrlError(result);
				}
			};
			loader.addEventListener(Events.COMPLETE, back);
			loader.addEventListener(Events.ERROR, back);
			loader.load(url);
		}

		/// <summary>
		/// Opens the view on url; it is shown until hideView.
		/// </summary>
		public void open(string url)
		{
			closeLoader();
			_isOpen = true;
			_isShow = true;
			_viewUrl = StringUtil.chgSpace(url);
			_viewLoader = new WebLoader();
			_viewLoader.addEventListener(Events.COMPLETE, viewLoaded);
			_viewLoader.addEventListener(Events.ERROR, viewLoaded);
			loadUrlStart(_viewUrl);
			_viewLoader.load(_viewUrl);
		}

		public void showView()
		{
			if(_isOpen)
			{
				_isShow = true;
			}
		}

		public void hideView()
		{
			_isShow = false;
		}

		/// <summary>
		/// Closes the view; a page still loading is not reported.
		/// </summary>
		public void close()
		{
			closeLoader();
			_isOpen = false;
			_isShow = false;
		}

		public bool isOpen
		{
			get { return _isOpen; }
		}

		public bool isShow
		{
			get { return _isShow; }
		}

		public string viewUrl
		{
			get { return _viewUrl; }
		}

		public void loadUrlStart(string url)
		{
			dispatchUrl(Events.WEB_VIEW_LOAD_START, url);
		}

		public void loadUrlComplete(string url)
		{
			dispatchUrl(Events.WEB_VIEW_LOAD_COMPLETE, url);
		}

		public void loadUrlError(string url)
		{
			dispatchUrl(Events.WEB_VIEW_LOAD_ERROR, url);
		}

		/// <summary>
		/// A response that is a JSON order whose cmd WebOrderRecv names is first handed to that
		/// order's handler, as ClientRecv's handlers get the socket's orders.
		/// </summary>
		public void requestUrlComplete(Events e)
		{
			webOrder(e.data.get("response") as string);
			e.type = Events.REQUEST_URL_COMPLETE;
			e.target = this;
			dispatch(e);
		}

		public void requestUrlError(Events e)
		{
			e.type = Events.REQUEST_URL_ERROR;
			e.target = this;
			dispatch(e);
		}

		private void webOrder(string response)
		{
			if(GameData.webOrderRecvMap == null)
			{
				return;
			}
			Hashtable order;
			try
			{
				order = JsonUtil.toHashtable(response);
			}
			catch(Exception)
			{
				return;
			}
			OrderXMLBean orderXMLBean = order == null ? null : GameData.webOrderRecvMap.get(StringUtil.chgSpace(order["cmd"])) as OrderXMLBean;
			if(orderXMLBean == null)
			{
				return;
			}
			WebOrderInterface orderProcess = ClassUtil.getClass(orderXMLBean.process, true) as WebOrderInterface;
			if(orderProcess != null)
			{
				orderProcess.execute(new HashMap(order));
			}
		}

		private void viewLoaded(Events evt)
		{
			// A page replaced or closed before it finished is not reported.
			if(evt.target == null || evt.target != _viewLoader)
			{
				return;
			}
			closeLoader();
			if(evt.type == Events.COMPLETE)
			{
				loadUrlComplete(_viewUrl);
			}
			else
			{
				loadUrlError(_viewUrl);
			}
		}

		private void closeLoader()
		{
			if(_viewLoader != null)
			{
				_viewLoader.removeEventListener(Events.COMPLETE, viewLoaded);
				_viewLoader.removeEventListener(Events.ERROR, viewLoaded);
				_viewLoader.close();
				_viewLoader = null;
			}
		}

		private void dispatchUrl(string type, string url)
		{
			Events evt = new Events();
			evt.type = type;
			evt.target = this;
			evt.data.put("url", url);
			dispatch(evt);
		}
	}
}
