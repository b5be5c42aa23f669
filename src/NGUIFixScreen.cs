using UnityEngine;
using VelteLix;
//屏幕分辨率适应
//废弃
[AddComponentMenu("Game/UI/NGUIFixScreen")]
[ExecuteInEditMode]
public class NGUIFixScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Reapplies the uniform screen-fit scale every frame, also in edit mode.
	/// </summary>
	void Update() {
		float s = GameUtil.getFillScreenScale();
		transform.localScale = new Vector3(s, s, s);
	}
}
