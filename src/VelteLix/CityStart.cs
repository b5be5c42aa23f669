using UnityEngine;

namespace VelteLix
{
	// The city's start, on the UI camera: the windows take this camera (GameData.ngui2DCamera);
	// it, the windows' Anchor, the floating texts' Anchor3D and the camera target stay across the
	// city's scene loads; the main camera's holder (GlobalData, whose MainTick has run Main.init)
	// follows the camera target; the head labels take Anchor3D; and the sign-in window opens.
	// A scene that loads with the city's ground (Floor) gives the range that the city's grids cover.
	public class CityStart : MonoBehaviour
	{
		void Start()
		{
			GameData.ngui2DCamera = gameObject;
			GameObject cameraTarget = GameObject.Find("CameraTarget");
			foreach(GameObject kept in new GameObject[] { gameObject, GameObject.Find("Anchor"), GameObject.Find("Anchor3D"), cameraTarget })
			{
				DontDestroyOnLoad(kept);
			}
			GameObject.Find("GlobalData").GetComponent<FollowTarget>().target = cameraTarget.transform;
			HeadLabelManager.instance.ui3DAnchorGO = GameData.ui3DAnchorGO;
			LoginModule.instance.show();
		}

		void OnLevelWasLoaded(int level)
		{
			GameObject floor = GameObject.Find("Floor");
			if(floor != null)
			{
				Bounds ground = floor.GetComponent<Collider>().bounds;
				GameData.sceneWalkableRange = new Rect(ground.min.x, ground.min.z, ground.size.x, ground.size.z);
			}
		}
	}
}
