/*
 * Keeps pooled head labels above bodies in the scene and fills in their content. createLabel
 * parents a pooled object under ui3DAnchorGO and records a HeadLabelBean. checkEvent attaches the
 * per-frame update while any bean exists and detaches it when gcLabel empties the list. update
 * turns each label toward the camera and places it at its body's position raised by height. The
 * content helpers look up a named child and set text, a sprite, a texture, a UV cell or a head
 * photo; the head photo may be loaded from a URL.
 */
namespace VelteLix
{
	using System.Collections;

	using UnityEngine;

	public class  HeadLabelManager : EventDispatcher
	{
		private static HeadLabelManager _instance;
		public GameObject ui3DAnchorGO = null;
		private Transform _camTransform = null;
		
		public HeadLabelManager()
		{
			// Reads GameData.camera on the first access to instance, so the camera must exist by
			// then; every label is billboarded against this cached transform.
			_camTransform = GameData.camera.transform;
		}
		
		public static HeadLabelManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new HeadLabelManager();
				}
				return _instance;
			}
		}
		
		#region label
		
		/// <summary>
		/// Holds HeadLabelBean entries; update stays attached only while this list is non-empty.
		/// </summary>
		ArrayList _labelList = new ArrayList();
		
		public GameObject createLabel(GameObject bodyGO, float height, string resName, bool noScale)
		{
			GameObject go = null;
			try
			{
				// Without an anchor nothing is created and null is returned. If a later step
				// throws, the exception is logged and the partly set-up object is still returned.
				if (ui3DAnchorGO == null)
				{
					return null;
				}
				HeadLabelXMLBean xmlBean = GameData.headLabelXMLMap.get(resName) as HeadLabelXMLBean;
				go = GamePool.instance.createGameObject(resName);
				go.name = resName;
				GameObjectUtil.show(go);
				go.transform.parent = ui3DAnchorGO.transform;
				go.layer = ui3DAnchorGO.layer;
				HeadLabelBean bean = new HeadLabelBean();
				bean.height = height;
				bean.body = bodyGO.transform;
				bean.resName = resName;
				bean.label = go.transform;
				bean.noScale = noScale;
				// Sizes are copied from headLabelXMLMap only when it has an entry for resName.
				if (xmlBean != null)
				{
					bean.pixelsWidth = xmlBean.pixelsWidth;
					bean.width = xmlBean.width;
				}
				_labelList.Add(bean);
				checkEvent();
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message + '\n' + ex.StackTrace);
			}
			return go;
		}
		
		public void gcLabel(GameObject label)
		{
			HeadLabelBean bean = null;
			try
			{
				int i = 0, len = 0;
				int beanIndex = -1;
				if (label == null)
				{
					return;
				}
				len = _labelList.Count;
				for (i = 0; i < len; i++)
				{
					bean = _labelList[i] as HeadLabelBean;
					if (bean == null || bean.label == null)
					{
						continue;
					}
					if (bean.label.gameObject == label)
					{
						beanIndex = i;
						break;
					}
				}
				if (beanIndex < 0 || bean == null)
				{
					return;
				}
				// Returns the object to the pool, drops the bean and clears its references;
				// checkEvent then detaches update if no labels remain.
				GamePool.instance.gcGameObject(bean.label.gameObject);
				_labelList.RemoveAt(beanIndex);
				bean.label = null;
				bean.body = null;
				checkEvent();
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message + '\n' + ex.StackTrace);
			}
		}
		
		private void update(Events evt)
		{
			try
			{
				if (_labelList.Count == 0)
				{
					checkEvent();
					return;
				}
				HeadLabelBean bean = null;
				int i = 0, len = _labelList.Count;
				for(i = 0; i < len; i++)
				{
					bean = _labelList[i] as HeadLabelBean;
					if (bean == null || bean.label == null || bean.body == null)
					{
						continue;
					}
					// noScale labels use Billboard.updateNoScale with the bean's width values; the
					// others use updateXYZ. Each label is then placed height units above its body.
					if (bean.noScale)
					{
						Billboard.updateNoScale(bean.label, _camTransform, bean.width, bean.pixelsWidth);
					}
					else
					{
						Billboard.updateXYZ(bean.label, _camTransform);
					}
					Vector3 pos = bean.body.position;
					pos.y += bean.height;
					bean.label.position = pos;
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message + '\n' + ex.StackTrace);
			}
		}
		
		private void checkEvent()
		{
			// The contains check stops a second listener from being added when labels are created
			// one after another.
			if (_labelList.Count > 0 && contains(Events.ENTER_FRAME, new Dispatcher.Method(update)) == false)
			{
				addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
			}
			if (_labelList.Count == 0)
			{
				removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(update));
			}
		}
		#endregion
		
		#region label content
		
		public void setLabelValue(GameObject container, string labelName, string txt)
		{
			GameObject labelGo = null;
			UILabel ul = null;
			labelGo = GameObjectUtil.findChild(container, labelName);
			if (labelGo != null)
			{
				ul = labelGo.GetComponent<UILabel>();
				if (ul != null)
				{
					ul.text = txt;
				}
			}
		}
		
		public void setTextureHead(GameObject container, string labelName, string headPhotoUrl, int headType)
		{
			UITexture ut = null;
			GameObject labelGo = null;
			Texture2D texture = null;
			labelGo = GameObjectUtil.findChild(container, labelName);
			if (labelGo != null)
			{
				ut = labelGo.GetComponent<UITexture>();
				if (ut != null)
				{
					// headType 0 takes a texture from GamePool at once. Any other value loads the
					// URL asynchronously and fills the texture in loadImageEvent.
					if (headType == 0)
					{
						texture = GamePool.instance.getTexture(headPhotoUrl);
						ut.mainTexture = texture;
						ut.MakePixelPerfect();
					}
					else
					{
						headPhotoShow(headPhotoUrl, ut);
					}
				}
			}
		}
		
		private void headPhotoShow(string headPhotoUrl, UITexture textureBG)
		{
			WebLoader webLoder = new WebLoader();
			webLoder.load(headPhotoUrl);
			webLoder.addEventListener(Events.COMPLETE, loadImageEvent);
			webLoder.addEventListener(Events.ERROR, loadImageEvent);
			// The target texture stays keyed by URL until loadImageEvent removes it, on both
			// success and failure.
			_textureMap.put(headPhotoUrl, textureBG);
		}
		
		private HashMap _textureMap = new HashMap();
		
		private void loadImageEvent(Events evt)
		{
			if (evt == null)
			{
				Debug.Log("evt is null");
				return;
			}
			string url = StringUtil.chgSpace(evt.data.get("url") as string);
			WWW web = evt.data.get("web") as WWW;
			if (evt.type == Events.ERROR)
			{
				Debug.Log("load error! error:" + evt.data.get("error"));
				_textureMap.remove(url);
				return;
			}
			if (web == null)
			{
				Debug.Log("web is null");
				_textureMap.remove(url);
				return;
			}
			if (web.texture == null)
			{
				Debug.Log("web.texture is null");
				_textureMap.remove(url);
				return;
			}
			UITexture ut = _textureMap.remove(url) as UITexture;
			if (ut != null)
			{
				ut.mainTexture = web.texture;
			}
		}
		
		public void setUV(GameObject container, string textureName, float x, float y, float tileX, float tileY)
		{
			GameObject texGo = GameObjectUtil.findChild(container, textureName);
			if (texGo == null)
			{
				Debug.Log("texGo is null, textureName:" + textureName);
				return;
			}
			texGo.SetActive(true);
			UITexture ut = texGo.GetComponent<UITexture>();
			if (ut == null)
			{
				Debug.Log("uiTexture is null, textureName:" + textureName);
				return;
			}
			Vector2 scale;
			scale = new Vector2();
			// Selects cell (x, y) of a tileX by tileY grid, with y counted from the top. The
			// offset flips y because texture V runs upward. Example: tileX 4, tileY 2, x 1, y 0
			// give scale (0.25, 0.5) and offset (0.25, 0.5).
			scale.x = 1.0f / tileX;
			scale.y = 1.0f / tileY;
			ut.material.SetTextureScale("_MainTex", scale);
			scale = new Vector2();
			scale.x = x * 1.0f / tileX;
			scale.y = (tileY - 1 - y) * 1.0f / tileY;
			ut.material.SetTextureOffset("_MainTex", scale);
		}
		
		public void setSprite(GameObject container, string textureName, string textureLibName)
		{
			GameObject texGo = GameObjectUtil.findChild(container, textureName);
			if (texGo == null)
			{
				Debug.Log("texGo is null, textureName:" + textureName);
				return;
			}
			texGo.SetActive(true);
			UISprite ui = texGo.GetComponent<UISprite>();
			if (ui == null)
			{
				Debug.Log("uiTexture is null, textureName:" + textureName);
				return;
			}
			ui.spriteName = textureLibName;
			ui.MakePixelPerfect();
		}
		
		public void setTexture(GameObject container, string textureName, string textureLibName)
		{
			GameObject texGo = GameObjectUtil.findChild(container, textureName);
			if (texGo == null)
			{
				Debug.Log("texGo is null, textureName:" + textureName);
				return;
			}
			texGo.SetActive(true);
			UITexture ut = texGo.GetComponent<UITexture>();
			if (ut == null)
			{
				Debug.Log("uiTexture is null, textureName:" + textureName);
				return;
			}
			// Hands the previous texture back to the pool before assigning the new one.
			if (ut.material.mainTexture != null)
			{
				GamePool.instance.gcTexture(ut.material.mainTexture);
				ut.material.mainTexture = null;
			}
			ut.material.mainTexture = GamePool.instance.getTexture(textureLibName);
		}
		
		#endregion
	}
}
