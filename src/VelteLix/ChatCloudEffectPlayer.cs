/*
 * Shows a chat bubble as a world-space object under ui3DAnchorGO and turns it toward the camera
 * each frame outside 2.5D mode. The constructor takes a pooled ChatCloudItem, shrinks it to 0.02
 * scale, registers the instance in playerList and schedules a fallback free. play sets the text
 * and can move the bubble in front of the one nearest the camera. It then runs a scale pulse or a
 * fade-in, whose scheduled callbacks fade the bubble out over 0.7 s and free it.
 */
namespace VelteLix
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class ChatCloudEffectPlayer : EventDispatcher
	{
		private bool _isFree = false;
		private GameObject _go = null;
		private UILabel _message = null;
		private UIPanel _panel = null;
		private Transform _followTransform = null;
		private Vector3 _targetPos = Vector3.zero;
		private bool _mustFront = false;
		
		public ChatCloudEffectPlayer()
		{
			_go = GamePool.instance.createGameObject("ChatCloudItem");
			if (_go == null)
			{
				Debug.Log("ChatCloudItem is null");
				return;
			}
			
			GameObjectUtil.show(_go);
			GameObjectUtil.changeLayer(_go, GameConstants.defaultLayer);
			
			float scale = 0.02f;
			_go.transform.localScale = new Vector3(scale, scale, scale);
			TweenAlpha.Begin(_go, 0, 1);
			

			GameObject messageGo = GameObjectUtil.findChild(_go, "Message");
			if (messageGo == null)
			{
				Debug.Log("message go is null");
				return;
			}
			_message = messageGo.GetComponent<UILabel>();
			_panel = _go.GetComponent<UIPanel>();
			_go.transform.parent = GameData.ui3DAnchorGO.transform;

			playerList.Add(this);
			
			// Fallback free, passed 4 in the same delay parameter as the fade tasks. Their chain
			// totals 0.2*2 + 5 + 0.7 = 6.1 with a scale pulse, or 5.9 without.
			BatchManager.instance.addTask(null, new Dispatcher.Method(timerHandler), 4, true);
		}
		
		public static List<ChatCloudEffectPlayer> playerList = new List<ChatCloudEffectPlayer>();
		
		private void timerHandler(Events evt)
		{
			free();
		}
		
		public void play(string str, Vector3 destPos, Transform followTransform, bool mustFront, bool needScaleTween)
		{
			str = StringUtil.chgSpace(str);
			if (str == string.Empty)
			{
				Debug.Log("talk message is null");
				free();
				return;
			}
			if (_go == null || _message == null)
			{
				Debug.Log("_go or _message is null!");
				return;
			}
			
			// Set before getFrontPosition runs, so this instance's own playerList entry already
			// reports destPos.
			_targetPos.x = destPos.x;
			_targetPos.y = destPos.y;
			_targetPos.z = destPos.z;
			
			// mustFront shifts destPos in front of the bubble nearest the camera, and _targetPos
			// takes the shifted position used below.
			_mustFront = mustFront;
			
			if(_mustFront)
			{
				destPos = getFrontPosition(destPos);
				_targetPos = destPos;
			}
			
			if (_message != null)
			{
				_message.text = str;
				_message.MakePixelPerfect();
			}
			
			Vector3 pos = Vector3.zero;
			
			if(_followTransform != null)
			{
				_targetPos = _followTransform.position;
				pos.x = _followTransform.position.x;
				pos.z = _followTransform.position.z;
				pos.y = _followTransform.position.y;
				
				_go.transform.position = pos;
			}
			else
			{
				pos.x = _targetPos.x;
				pos.z = _targetPos.z;
				pos.y = _targetPos.y;
				
				_go.transform.position = pos;
			}
			
			scaleTween(needScaleTween);
			if(GameData.is25D == false)
			{
				addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
			}
		}
		
		/// <summary>
		/// Starts with destPos as the nearest point and switches to any registered bubble nearer
		/// the camera in the XZ plane. It then offsets that position by getDirDistancePos for the
		/// direction toward the camera and 0.5. With no nearer bubble, destPos itself is offset;
		/// only an empty list returns it unchanged.
		/// </summary>
		private Vector3 getFrontPosition(Vector3 destPos)
		{
			Vector3 newPos;
			Vector3 cameraPos= GameData.camera.transform.position;
			ChatCloudEffectPlayer player;
			
			Vector3 temPos = destPos;
			float minDistance = getDistance(destPos, cameraPos);
			float distance;
			newPos = temPos;
			
			List<ChatCloudEffectPlayer> playerList = ChatCloudEffectPlayer.playerList;
			
			if (playerList == null || playerList.Count == 0)
			{
				return newPos;
			}
			for (int i  = 0; i < playerList.Count; i++)
			{
				player = playerList[i];
				if(player == null)
					continue;
				
				distance = getDistance(player.position, cameraPos);
				
				if(distance < minDistance)
				{
					temPos = player.position;
					minDistance = distance;
				}
			}
			
			Vector3 dir = cameraPos - temPos;
			Vector3 dirDis = GameUtil.getDirDistancePos(dir, 0.5f);
			newPos = temPos + dirDis;
			
			return newPos;
		}
		
		/// <summary>
		/// Squared distance in the XZ plane, ignoring height; squaring keeps the order that
		/// getFrontPosition needs. Example: (3, y, 4) against the origin gives 25.
		/// </summary>
		private float getDistance(Vector3 src, Vector3 dest)
		{
			float disX = src.x - dest.x;
			float disZ = src.z - dest.z;
			return disX*disX + disZ*disZ;
		}
		
		private void scaleTween(bool needScaleTween)
		{
			float fadeInTime = 0.2f;
			float delay = 5.0f;

			// The pulse scales to 1.3 times and back in two 0.2 s steps, the second delayed by the
			// first. Without it, alpha fades in from 0 over 0.1 s.
			if(needScaleTween)
			{	
				Vector3 scale = _go.transform.localScale;
				Hashtable hashTable = iTween.Hash("scale", scale * 1.3f, "easetype", iTween.EaseType.easeInQuad, "time", fadeInTime, "delay", 0.0f);
				iTween.ScaleTo(_go, hashTable);
				
				Hashtable hashTable1 = iTween.Hash("scale", scale, "easetype", iTween.EaseType.easeInQuad, "time", fadeInTime, "delay", fadeInTime);
				iTween.ScaleTo(_go, hashTable1);
			}
			else
			{
				fadeInTime = 0.1f;
				if(_panel != null)
				{
					_panel.alpha = 0;
				}
				TweenAlpha.Begin(_go, fadeInTime, 1);
			}
			BatchManager.instance.addTask(null, new Dispatcher.Method(scaleTweenComplete), fadeInTime*2 + delay, true);
		}
		
		private void scaleTweenComplete(Events evt)
		{
			float fadeOutTime = 0.7f;
			TweenAlpha.Begin(_go, fadeOutTime, 0);
			
			BatchManager.instance.addTask(null, new Dispatcher.Method(alphaComplete), fadeOutTime, true);
		}
		
		private void alphaComplete(Events evt)
		{
			free();
		}
		
		public void free()
		{
			if (_isFree)
			{
				Debug.Log("Already free");
				return;
			}
			// Unlike the 2D player, free keeps _go set; cancelling the tasks keeps the fade and
			// fallback callbacks from running after release.
			_isFree = true;
			playerList.Remove(this);
			
			_followTransform = null;

			GamePool.instance.gcGameObject(_go);
			
			removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
			BatchManager.instance.removeTask(new Dispatcher.Method(timerHandler));
			BatchManager.instance.removeTask(new Dispatcher.Method(alphaComplete));
			BatchManager.instance.removeTask(new Dispatcher.Method(scaleTweenComplete));
		}
		
		public Vector3 position
		{
			get
			{
				return _targetPos;
			}
		}
		
		private void update(Events evt)
		{
			if (_isFree)
			{
				removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
				return;
			}
			if (_go == null || GameData.camera == null)
			{
				return;
			}

			// Turns the bubble to face the camera each frame, using Billboard.updateNoScale with
			// 200, 200.
			Billboard.updateNoScale(_go.transform, GameData.camera.transform, 200, 200);
		}
		
		public static void closeAllChatCloud()
		{
			List<ChatCloudEffectPlayer> playerList = ChatCloudEffectPlayer.playerList;
			ChatCloudEffectPlayer player = null;
			if (playerList == null)
			{
				return;
			}
			// Removes each entry before freeing it and rereads index 0 on each pass, as the 2D
			// player does.
			while(playerList.Count > 0)
			{
				player = playerList[0];
				playerList.RemoveAt(0);
				if (player != null)
				{
					player.free();
				}
			}
		}
	}
}
