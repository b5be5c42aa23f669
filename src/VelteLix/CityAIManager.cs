using UnityEngine;

namespace VelteLix
{
    // The city's own AI while the home city is shown: the builder who works at the building being
    // upgraded (a LevelUpBuidlingAI), updated every frame between start and stop.
    public class CityAIManager : EventDispatcher
    {
        private static CityAIManager _instance = null;

        public static CityAIManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CityAIManager();
                }
                return _instance;
            }
        }

        private bool _isStart;
        private LevelUpBuidlingAI _levelUpAI;

        public CityAIManager()
        {
        }

        public void start()
        {
            if (_isStart)
            {
                return;
            }
            _isStart = true;
            addEventListener(Events.ENTER_FRAME, enterFrame);
            if (_levelUpAI != null && !_levelUpAI.isStart)
            {
                _levelUpAI.start();
            }
        }

        public void stop()
        {
            if (!_isStart)
            {
                return;
            }
            _isStart = false;
            removeEventListener(Events.ENTER_FRAME, enterFrame);
            if (_levelUpAI != null && _levelUpAI.isStart)
            {
                _levelUpAI.stop();
            }
        }

        // A builder for the upgrade of buildingGo that began at levelUpTime (server ms); it
        // replaces the one of an earlier upgrade.
        public void startLevelUpAI(GameObject buildingGo, long levelUpTime)
        {
            if (buildingGo == null)
            {
                return;
            }
            if (_levelUpAI != null)
            {
                _levelUpAI.stop();
                _levelUpAI.free();
            }
            _levelUpAI = new LevelUpBuidlingAI();
            _levelUpAI.levelUpTime = levelUpTime;
            _levelUpAI.setBuildingGo(buildingGo);
            if (_isStart)
            {
                _levelUpAI.start();
            }
        }

        public void levelUpComplete()
        {
            if (_levelUpAI != null)
            {
                _levelUpAI.levelUpComplete();
            }
        }

        private void enterFrame(Events evt)
        {
            if (_levelUpAI != null && _levelUpAI.isStart)
            {
                _levelUpAI.update();
            }
        }
    }
}
