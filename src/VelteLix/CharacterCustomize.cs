/*
 * Builds a customized character by merging skin part meshes onto the single SkinnedMeshRenderer of
 * a body object. The singleton indexes shop goods whose goodsID starts with "F", keyed by
 * skinName. getRenderer and getBones each create a pooled instance from the goods' libName and
 * find the child named after the skin. createCharacter gathers each part's materials and submeshes
 * and maps the part's bone names onto transforms under the body. It then hands each part's pooled
 * instance back to GamePool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelteLix
{
	public class CharacterCustomize
	{
		private static CharacterCustomize _instance;

		public CharacterCustomize ()
		{
			init ();
		}

		public static string Hat = "Fhat";
		public static string Hair = "Fhair";
		public static string Glass = "Fglass";
		public static string Face = "Fface";
		public static string Beard = "Fbeard";
		public static string Top = "Ftop";
		public static string Trousers = "Ftrousers";
		public static string Shoes = "Fshoes";

		private HashMap _skinGoodsListMap;

		public static CharacterCustomize instance {
			get {
				if (_instance == null) {
					_instance = new CharacterCustomize ();
				}
		
				return _instance;
			}
		}

		/// <summary>
		/// This runs only from the constructor, when instance is first read, so goods added to
		/// GameData afterwards are never indexed.
		/// </summary>
		private void init ()
		{
			ShopGoodsListBean goodsListBean = null;
			ArrayList keys = GameData.shopGoodsListXMLMap.getKeyList ();
			if (keys == null) {
				return;
			}
			_skinGoodsListMap = new HashMap (null);
		
			for (int i = 0; i < keys.Count; i++) {
				goodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get (keys [i]);
				if (goodsListBean == null || goodsListBean.goodsID.StartsWith ("F") == false) {
					continue;
				}
				_skinGoodsListMap.put (goodsListBean.skinName, goodsListBean);
			}
		}

		public GameObject createCharacter (GameObject bodyGo, string hat, string hair, string glass, string face, string beard, string top, string trousers, string shoes, string gun)
		{
			SkinnedMeshRenderer bodyRenderer = bodyGo.GetComponent<SkinnedMeshRenderer> ();
			if (bodyRenderer == null) {
				bodyRenderer = bodyGo.AddComponent<SkinnedMeshRenderer> ();
			}

			GameObjectUtil.show (bodyGo);

			SkinnedMeshRenderer smr;
			string[] tempArray = null;
			string[] boneStringArray = null;
			List<CombineInstance> combineInstanceList = new List<CombineInstance> ();
			List<Material> combineMateralList = new List<Material> ();
			List<Transform> transformList = new List<Transform> ();
			Transform[] smrTransforms = bodyGo.GetComponentsInChildren<Transform> ();

			int i = 0;
			tempArray = new string[8];
			tempArray [i++] = hat;
			tempArray [i++] = hair;
			tempArray [i++] = glass;
			tempArray [i++] = face;
			tempArray [i++] = beard;
			tempArray [i++] = top;
			tempArray [i++] = trousers;
			tempArray [i++] = shoes;
	
			// Parts are handled in the fixed order hat, hair, glass, face, beard, top, trousers,
			// shoes, and the combined mesh, bones and materials all follow that order. A part
			// whose renderer or bones cannot be found adds nothing.
			for (int t = 0; t < tempArray.Length; t++) {
				smr = getRenderer (tempArray [t]);
				boneStringArray = getBones (tempArray [t]);
		
				if (smr == null || boneStringArray == null) {
					continue;
				}

				SkinnedMeshRenderer tempSmr = smr;
		
				combineMateralList.AddRange (smr.materials);
		
				// Each submesh is added as its own CombineInstance. Because they stay unmerged
				// below, submesh k of the result comes from the k-th instance, and Unity pairs it
				// with material k.
				for (int j = 0; j < tempSmr.sharedMesh.subMeshCount; j++) {
					CombineInstance co = new CombineInstance ();
					co.mesh = tempSmr.sharedMesh;
					co.subMeshIndex = j;
					combineInstanceList.Add (co);
				}

				// Bones are matched by name against transforms under bodyGo, taking the first
				// match. A name with no match adds no entry, so transformList can be shorter than
				// the part's bone list.
				foreach (string boneString in boneStringArray) {
					foreach (Transform mtf in smrTransforms) {
						if (mtf.name != boneString) {
							continue;
						}
						transformList.Add (mtf);
						break;
					}
				}
				
				// getRenderer stored the pooled root instance here under "rootGo". It goes back to
				// the pool once the mesh and materials have been taken.
				SaveData data = smr.gameObject.GetComponent<SaveData> ();
				if (data != null) {
					GamePool.instance.gcGameObject ((GameObject)data.data.get ("rootGo"));
				}
			}
	
			bodyRenderer.sharedMesh = new Mesh ();
			// With mergeSubMeshes false, the result keeps one submesh per CombineInstance; with
			// useMatrices false, the parts' transforms are ignored.
			bodyRenderer.sharedMesh.CombineMeshes (combineInstanceList.ToArray (), false, false);
			bodyRenderer.bones = transformList.ToArray ();
			bodyRenderer.materials = combineMateralList.ToArray ();
	
			return bodyGo;
		}

		/// <summary>
		/// On success the caller owns the pooled root instance, stored in SaveData under "rootGo",
		/// and must return it through GamePool. Every failure after creation returns it here
		/// instead.
		/// </summary>
		public SkinnedMeshRenderer getRenderer (string transformName)
		{
			transformName = StringUtil.chgSpace (transformName);
			if (transformName == string.Empty) {
				return null;
			}
		
			ShopGoodsListBean goodsListBean = (ShopGoodsListBean)_skinGoodsListMap.get (transformName);
			if (goodsListBean == null || goodsListBean.libName == string.Empty) {
				Debug.Log ("goodsListBean is null, " + transformName);
				return null;
			}
		
			GameObject rootGo = GamePool.instance.createGameObject (goodsListBean.libName);
			if (rootGo == null) {
				Debug.Log ("goodsListBean.libName is null, " + goodsListBean.libName);
				return null;
			}
		
			GameObject skinGo = GameObjectUtil.findChild (rootGo, transformName);
			if (skinGo == null) {
				GamePool.instance.gcGameObject (rootGo);
				Debug.Log ("skinGo is null, " + transformName);
				return null;
			}
			GameObjectUtil.show (skinGo);

			SkinnedMeshRenderer render = skinGo.GetComponent<SkinnedMeshRenderer> ();
			if (render == null) {
				GamePool.instance.gcGameObject (rootGo);
				Debug.Log ("render is null, " + skinGo.name);
				return null;
			}

			SaveData data = render.gameObject.GetComponent<SaveData> ();
			if (data == null) {
				data = render.gameObject.AddComponent<SaveData> ();
			}
			data.data.put ("rootGo", rootGo);
		
			return render;
		}

		public string getGoodsID (string transformName)
		{
			transformName = StringUtil.chgSpace (transformName);
			if (transformName == string.Empty) {
				return string.Empty;
			}
		
			ShopGoodsListBean goodsListBean = (ShopGoodsListBean)_skinGoodsListMap.get (transformName);
			if (goodsListBean == null || goodsListBean.libName == string.Empty) {
				Debug.Log ("goodsListBean is null, " + transformName);
				return string.Empty;
			}
		
			return goodsListBean.goodsID;
		}

		/// <summary>
		/// Only bone names are returned, because the transforms belong to a temporary pooled
		/// instance that goes back to the pool before this method returns.
		/// </summary>
		public string[] getBones (string transformName)
		{
			transformName = StringUtil.chgSpace (transformName);
			if (transformName == string.Empty) {
				return null;
			}
		
			ShopGoodsListBean goodsListBean = (ShopGoodsListBean)_skinGoodsListMap.get (transformName);
			if (goodsListBean == null) {
				return null;
			}
		
			if (goodsListBean.libName == string.Empty) {
				return null;
			}
		
			GameObject rootGo = GamePool.instance.createGameObject (goodsListBean.libName);
			if (rootGo == null) {
				return null;
			}
		
			GameObject skinGo = GameObjectUtil.findChild (rootGo, transformName);
			if (skinGo == null) {
				GamePool.instance.gcGameObject (rootGo);
				return null;
			}
			GameObjectUtil.show (skinGo);

			SkinnedMeshRenderer render = skinGo.GetComponent<SkinnedMeshRenderer> ();
			if (render == null) {
				GamePool.instance.gcGameObject (rootGo);
				return null;
			}
		
			Transform[] bones = render.bones;
			if (bones == null || bones.Length == 0) {
				GamePool.instance.gcGameObject (rootGo);
				return null;
			}
			string[] boneStrings = new string[bones.Length];
			for (int i = 0; i < bones.Length; i++) {
				boneStrings [i] = bones [i].name;
			}
		
			GamePool.instance.gcGameObject (rootGo);
			return boneStrings;

		}
	}
}
