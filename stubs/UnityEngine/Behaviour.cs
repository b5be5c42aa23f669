// Stands in for UnityEngine.Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script != null && script.gameObject != null && script.gameObject.inScene)
                {
                    EngineLoop.Refresh(script, false);
                }
            }
        }
    }
}
