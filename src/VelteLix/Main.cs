/*
 * Main is a lazily created singleton that starts the client and routes socket traffic. init parses
 * configuration XML into GameData maps, resets and hides the views under Anchor, caches scene
 * objects into GameData, prepares touch input, and creates the socket whose events go to
 * socketEvent. socketEvent hands each received order to the handler class its cmd maps to. On a
 * dropped connection it chooses between reconnecting the same session and a full relogin, and tick
 * forwards to Tick.instance.
 */
using System;
using UnityEngine;
using VelteLix;

namespace VelteLix 
{
	public class Main:EventDispatcher
	{
		private static Main _instance;
		private WebLoader _loader;
		private Timer _timer;
		private Sockets _socket;
		
		private float _Vertical;
		private float _Horizontal;

		/// <summary>
		/// Set when a reconnect attempt starts; the next connect success consumes it and sends one
		/// reConnect order.
		/// </summary>
		private bool _reConnect;
		private ReLogin _relogin = new ReLogin();

		private MainTick _mainTick;
		
		public Main()
		{
		}
		
		public static Main instance
		{
			get
			{
				if(_instance == null)
				{	
					_instance = new Main();
				}
				return _instance;
			}
		}

		public void init()
		{
			// All steps share one try block, so an exception is logged and every later step,
			// including socket creation, is skipped.
			try
			{
				// Config maps are parsed first because socketEvent looks up received commands in
				// GameData.clientRecvMap.
				parserXML();
				
				hideAllView();

				GameObject go = GameObject.Find("GlobalData");
				if(go != null)
				{
					GameData.followTarget = go.GetComponent<FollowTarget>();
				}
				GameData.ui3DAnchorGO = GameObject.Find("Anchor3D");
				GameData.cameraShakeRoot = GameObject.Find("ShakeCamera");
				GameData.cameraChild = GameObjectUtil.findChild(GameData.cameraShakeRoot,"CameraChild");
				GameData.cameraTarget = GameObject.Find("CameraTarget");
				// Without a ShakeCamera object these two GameData fields are left as they were.
				if(GameData.cameraShakeRoot != null)
				{
					GameData.pathSmoothModifier = GameData.cameraShakeRoot.GetComponent<Pathfinding.SimpleSmoothModifier>();
					GameData.cameraShake = GameData.cameraShakeRoot.GetComponent<Thinksquirrel.Utilities.CameraShake>();
				}

				TouchControl.instance.start();
				TouchControl.instance.setMoveEnable(false);
				TouchControl.instance.setZoomEnabled(false);



				_socket = new Sockets();
				GameData.socket = _socket;
				_socket.addEventListener(Events.SOCKET_RECEIVE_ORDER,socketEvent);
				_socket.addEventListener(Events.SOCKET_CONNECT_SUCCESS,socketEvent);
				_socket.addEventListener(Events.SOCKET_ERROR,socketEvent);
				_socket.addEventListener(Events.SOCKET_CLOSE,socketEvent);
				_socket.isHTTP = true;

			}
			catch(Exception e)
			{
				Debug.Log(e.Message+"\n"+e.StackTrace);
			}
		}

		private void hideAllView()
		{
			GameObject anchor = GameObject.Find("Anchor");
			if(anchor == null)return;
			GameObject child;
			int num = anchor.gameObject.transform.childCount;
			for(int i = 0; i < num; i++)
			{
				child = anchor.gameObject.transform.GetChild(i).gameObject;
				// A null child ends the whole method, leaving later children unreset.
				if(child == null)return;
				child.transform.localPosition = Vector3.zero;
				child.transform.localScale = Vector3.one;
				child.transform.localRotation = Quaternion.Euler(Vector3.zero);
				GameObjectUtil.hide(child);
			}

		}
		
		private void update(Events evt)
		{
			float hMoveSpeed = 20f;
			float hTurnSpeed = 60f;

			// Input axes take priority; only a reading of exactly zero falls back to the value
			// stored by setVertical or setHorizontal.
			float fMoveV = Input.GetAxis("Vertical");
			if(fMoveV == 0)
			{
				fMoveV = _Vertical;
			}
			float fMoveH = Input.GetAxis("Horizontal");
			if(fMoveH == 0f)
			{
				fMoveH = _Horizontal;
			}
			
			// For example fMoveV 1 at deltaTime 0.02 moves 1*0.02*20 = 0.4 units along local z,
			// and fMoveH 0.5 turns 0.5*0.02*60 = 0.6 degrees about y.
			float fMove = fMoveV * Time.deltaTime * hMoveSpeed;
			GameData.cameraTarget.transform.Translate(0,0, fMove );
			
			float h = fMoveH * Time.deltaTime * hTurnSpeed;
			GameData.cameraTarget.transform.Rotate(0,h,0);
		}
		
		public void setVertical(float f)
		{
			_Vertical = f;
		}
		
		public void setHorizontal(float f)
		{
			_Horizontal = f;
		}
		
		private void parserXML()
		{
			GamePool.instance.parseLibraryXML();
			
			// Concatenating with an empty string yields the loaded asset's string form, or an
			// empty string when Resources.Load returns null.
			GameData.clientRecvMap = XMLParser.parserClientRecvXML(""+Resources.Load("config/socket/ClientRecv"));
			GameData.clientSendMap = XMLParser.parserClientSendXML(""+Resources.Load("config/socket/ClientSend"));
			GameData.webOrderRecvMap = XMLParser.parserWebOrderRecvXML(""+Resources.Load("config/socket/WebOrderRecv"));

			BeanParser.parser();
			GameData.aniClipMap = XMLParser.parserAniClipXML(""+Resources.Load("config/animation/aniClipData"));
		}

		
		private void socketEvent(Events evt)
		{
			if(evt == null)return;
			HashMap dataMap = evt.data;
			
			OrderBeanInterface order = null;
			HashMap orderMap = null;
			OrderInterface orderProcess = null;
			OrderXMLBean orderXMLBean;
			
			string cmd = string.Empty;
			if(evt.type == Events.SOCKET_RECEIVE_ORDER)
			{
				order = (OrderBeanInterface)dataMap.get("ORDER");
				orderMap = GameData.clientRecvMap;
				
				// The command name is read by reflection from the order's cmd field, then mapped
				// to an OrderXMLBean whose process value names the handler class to instantiate.
				cmd = (string)ClassUtil.getFieldValue(order,"cmd");
				
				Debug.Log("cmd:"+cmd);
				
				orderXMLBean = orderMap.get(cmd) as OrderXMLBean;
				
				
				orderProcess = (OrderInterface)ClassUtil.getClass(orderXMLBean.process,true);
				
				if(orderProcess != null)
				{
					orderProcess.execute(order);
				}
			}
			else if(evt.type == Events.SOCKET_CONNECT_SUCCESS)
			{
				GameData.mainRole.uid = StringUtil.chgSpace(GameData.mainRole.uid);
				
				if(_reConnect && GameData.mainRole.uid != string.Empty)
				{
					Debug.Log("Main.socketEvent sendorder reConnect");
					// The flag is cleared before sending, so a later connect success sends no
					// second reConnect order.
					_reConnect = false;
					ReConnectSendBean reConnectSend = new ReConnectSendBean();
					reConnectSend.cmd = "reConnect";
					reConnectSend.uid = GameData.mainRole.uid;
					reConnectSend.sessionID = GameData.mainRole.sessionID;
					_socket.send(reConnectSend);
				}

			}
			else if(evt.type == Events.SOCKET_CONNECT_ERROR || evt.type == Events.SOCKET_CLOSE || evt.type == Events.SOCKET_ERROR)
			{
				WaitingModule.instance.hide();
				Debug.Log("Main.socketEvent socket error! "+dataMap.get("error"));
				GameData.mainRole.uid = StringUtil.chgSpace(GameData.mainRole.uid);
				_socket.close();
				// A last send no older than MAX_NOT_SPEAK_PASS_TIME reconnects the same session;
				// otherwise a role with a uid is reset and relogin runs.
				if(TimeUtil.currentTimeMillis() - GameData.socket.getLastSendMsgTime() <= GameConstants.MAX_NOT_SPEAK_PASS_TIME && GameData.mainRole.uid != string.Empty)
				{
					Debug.Log("Main.socketEvent (re connect to server start)");
					_socket.connect(GameConstants.MAIN_SERVER_HOST,GameConstants.SERVER_PORT,false);
					_reConnect = true;
				}else if(GameData.mainRole.uid != string.Empty){
					Debug.Log("Main.socketEvent (relogin start)");
					GameData.mainRole = new GameUserBean();
					// Backdating the last send by twice the limit makes the elapsed time 2×limit,
					// so another error before any new send fails the reconnect test.
					_socket.setLastSendMsgTime(TimeUtil.currentTimeMillis()-2*GameConstants.MAX_NOT_SPEAK_PASS_TIME);
					_reConnect = false;
					_relogin.execute((OrderBeanInterface)null);
				}
			}
		}

		public void tick()
		{
			try
			{
				GameData.tickStep = "Main.tick";
				Tick.instance.tick(Time.time+100000);
			}catch(System.Exception e){
				// Exceptions from the tick chain are logged so the caller keeps running.
				Debug.LogError(e.Message+" "+e.StackTrace);
			}
		}

		public void applicationQuit()
		{
			Application.Quit();
		}
		/// <summary>
		/// Only stored and returned here; nothing else in Main reads it.
		/// </summary>
		public MainTick mainTick
		{
			set{
				_mainTick = value;
			}
			get{
				return _mainTick;
			}
		}
		
	}

}
