using UnityEngine;

namespace VelteLix
{
    // A sprite of a 2D building: its layout entry (libBean), the building root it belongs to and
    // its last checked position. While enabled it is registered with Depth2DManager, which
    // re-sorts the z order when any registered sprite moves.
    public class BuildingDepth2D : MonoBehaviour
    {
        public Scene2DLibBean libBean;
        public string libName = string.Empty;
        public GameObject parentGo;
        public Vector3 oldPosition;
        public HashMap data = new HashMap();

        void OnEnable()
        {
            Depth2DManager.instance.addNode(this);
        }

        void OnDisable()
        {
            Depth2DManager.instance.removeNode(this);
        }
    }
}
