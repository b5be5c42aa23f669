/*
 * Lazily created singleton. On each ENTER_FRAME event while a look-at object is set, it fades to
 * alpha 0.3 every collider hit by a camera ray aimed just above that object. Construction also
 * creates and starts a Timer bound to timerHandler, which loops over _goList. enterFrame
 * unsubscribes itself once _lookAtGo is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    public class RayAlphaManager : EventDispatcher
    {
        private static RayAlphaManager _instance;

        private Timer _timer;
        private List<GameObject> _goList;
        private GameObject _lookAtGo;

        public RayAlphaManager()
        {
            init();
        }

        public static RayAlphaManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RayAlphaManager();
                }
                return _instance;
            }
        }

        private void init()
        {
            _timer = new Timer(1000, 0);
            _timer.addEventListener(Events.TIMER, timerHandler);
            _timer.start();

            _goList = new List<GameObject>();
        }

        private void timerHandler(Events evt)
        {
            int l = _goList.Count;
            for (int i = 0; i < l; i++)
            {
            }
        }

        public void setLookAt(GameObject targetGo)
        {
            _lookAtGo = targetGo;
            _lookAtGo = null;
            // Subscribes to ENTER_FRAME only when a target is present and unsubscribes otherwise.
            if (_lookAtGo != null)
            {
                addEventListener(Events.ENTER_FRAME, enterFrame);
            }
            else
            {
                removeEventListener(Events.ENTER_FRAME, enterFrame);
            }
        }

        private void enterFrame(Events evt)
        {
            if (_lookAtGo == null)
            {
                removeEventListener(Events.ENTER_FRAME, enterFrame);
                return;
            }

            Ray ray;
            Vector3 peakPos = _lookAtGo.transform.position;
            peakPos.y += 2;
            // Projecting the point 2 units above the target to the screen and back gives a ray
            // from the camera through that point, so it passes through everything between the
            // camera and the target's head.
            Vector3 screenPos = GameData.camera.WorldToScreenPoint(peakPos);
            ray = GameData.camera.ScreenPointToRay(screenPos);
            // RaycastAll returns every hit along the unlimited ray, not only the nearest, so all
            // objects in the way are faded. UI-layer objects and objects whose name contains "R_"
            // are left alone.
            foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity))
            {
                if (hit.transform == null || hit.transform.gameObject == null)
                {
                    continue;
                }
                int layer = hit.transform.gameObject.layer;
                if (layer == GameConstants.uiLayer)
                {
                    continue;
                }
                if (hit.transform.name.IndexOf("R_") >= 0)
                {
                    continue;
                }
                GameObjectUtil.alpha(hit.transform.gameObject, 0.3f);
            }
        }
    }
}
