/*
 * Handles one collect point. ActivateCollectPoint spawns a box named collectBox here. Activate
 * shows or hides the HUD instructor on that box. The first Player contact while active removes the
 * box, disables the point and reports to the gather area.
 */
using UnityEngine;



public class GatherPointTrigger : MonoBehaviour
{
    public GameObject collectBoxPrefab;

    public Texture2D texInstruction;

    public Texture2D texIcon;

    GameObject collectBox;

    Vector3 screenPos;

    public GatherAreaTrigger gatherArea;

    bool activate;

    public bool Activate
    {
        get { return activate; }
        // Reads collectBox.transform in both branches, so ActivateCollectPoint must run before
        // Activate is set either way.
        set
        {
            activate = value;
            if (activate)
            {
                Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(collectBox.transform, "bg_Zombie_instructions_targ");
            }
            else
            {
                Debug.Log("Active  false  else");
                Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(collectBox.transform);
            }
        }
    }

	public void ActivateCollectPoint()
	{
		Debug.Log ("CollectPointTrigger Create Box start");		                          
		collectBox = Instantiate (collectBoxPrefab, transform.position, collectBoxPrefab.transform.rotation) as GameObject;
		collectBox.name = "collectBox";
		gameObject.SetActive (true);
		Debug.Log ("CollectPointTrigger Create Box End");	
	}	                    

	void OnTriggerEnter (Collider other)
	{
		if (other.tag != "Player" || !activate) {
			return;
		}
		
		Debug.Log ("OnTriggerEnter   Collect");
		// Clearing Activate first removes the instructor while the box transform still exists,
		// before Destroy runs.
		Activate = false;
		Destroy (collectBox);
		gameObject.SetActive (false);
		gatherArea.OnCollect ();
	}
}
