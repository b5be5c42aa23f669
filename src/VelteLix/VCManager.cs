using UnityEngine;

namespace VelteLix
{
    // The on-screen joystick of the shooter views. While started its axes (-1..1) are the
    // "Horizontal" and "Vertical" input axes, which the host feeds; stopped, they read 0.
    public class VCManager : EventDispatcher
    {
        private static VCManager _instance = null;

        public static VCManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VCManager();
                }
                return _instance;
            }
        }

        private bool _isStart;

        public VCManager()
        {
        }

        public float axisX
        {
            get { return _isStart ? Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f) : 0f; }
        }

        public float axisY
        {
            get { return _isStart ? Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 1f) : 0f; }
        }

        public void start()
        {
            _isStart = true;
        }

        public void stop()
        {
            _isStart = false;
        }
    }
}
