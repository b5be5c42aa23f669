/*
 * Places a radar effect under the battle UI panel and moves it each frame to the point last given
 * to GetCurrPoint. CreateIns builds a named parent holding TimeControlToInstructor, with the
 * effect as its child holding TimeIntervalForInstructor. On maps whose mode isn't Collect, Start
 * destroys that parent right after creating it.
 */
using UnityEngine;

public class ColletModeInstructor : BattleSceneManager
{
	private GameObject pre;
	private GameObject parentNgui;
	
    private BattleSceneNGUI battleSceneNGUI;
	
	float NGUIx;
	float NGUIy;
	float NGUIz;
	
	void Start()
	{
		CreateIns();
		if(mapType!=GamePlayMode.Collect)
		{
			CloseSpc();
		}
	}
	
	void Update()
	{
		Debug.Log(NGUIx +","+NGUIy);
		// Reapplied every frame from the stored values, with y shifted by half the screen width.
		parentNgui.transform.localPosition = new Vector3(NGUIx, NGUIy+Screen.width/2f, NGUIz);
	}
	
	public void GetCurrPoint(float x,float y)
	{
		Vector3 NGUIpos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(x,y,0f));
		         NGUIx=NGUIpos.x;  NGUIy=NGUIpos.y;    NGUIz=NGUIpos.z;

	}
	
	public void CreateIns()
	{
		pre = Resources.Load("Battle/Other/fx_leida")as GameObject;
		GameObject change = Instantiate(pre)as GameObject;
		parentNgui=new GameObject();
		parentNgui.name = "BattleLeidaPre";
		BattleSceneNGUI getNGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		parentNgui.transform.parent = getNGUI.mainPanel.transform;
		parentNgui.transform.localRotation = new Quaternion(0,0,0f,0f);
		parentNgui.AddComponent<TimeControlToInstructor>();
		change.transform.parent = parentNgui.transform;
		change.transform.localPosition = new Vector3(0f,0f,0f);
		change.transform.localRotation = new Quaternion(0,0,0f,0f);
        change.AddComponent<TimeIntervalForInstructor>();
	}
	
	public void CloseSpc()
	{
		// Looks the parent up by the name CreateIns gave it, so the first object found with that
		// name is removed.
		Destroy(GameObject.Find("BattleLeidaPre"));
	}
}
