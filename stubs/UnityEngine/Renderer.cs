// Stands in for UnityEngine.Renderer: whether an object is drawn and with which materials (nothing is drawn).
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        Material[] materialList = new Material[0];
        bool instanced;
        bool enabledFlag = true;

        public bool castShadows = true;
        public bool receiveShadows = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public Material sharedMaterial
        {
            get { return materialList.Length > 0 ? materialList[0] : null; }
            set
            {
                if (materialList.Length == 0)
                {
                    materialList = new Material[1];
                }
                materialList[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materialList.Clone(); }
            set { materialList = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Reading material(s) gives this renderer its own copies of the shared materials, once, as in Unity.
        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                instanced = true;
            }
        }

        void Instance()
        {
            if (instanced)
            {
                return;
            }
            instanced = true;
            for (int i = 0; i < materialList.Length; i++)
            {
                if (materialList[i] != null)
                {
                    Material copy = new Material(materialList[i]);
                    copy.name = materialList[i].name + " (Instance)";
                    materialList[i] = copy;
                }
            }
        }

        // The mesh that is drawn, in the object's own space (null: nothing to measure).
        internal virtual Mesh DrawnMesh
        {
            get { return null; }
        }

        // The world-space box around the drawn mesh; a point at the object without one.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = DrawnMesh;
                if (mesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = mesh.bounds;
                Vector3 lo = local.min;
                Vector3 hi = local.max;
                Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }
    }
}
