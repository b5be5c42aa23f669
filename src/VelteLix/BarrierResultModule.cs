/*
 * Shows the end-of-stage result window: showResult resets the labels, picks a 1–5 star grade from
 * the destroy fraction and starts _time, whose ticks count money and experience up from zero and
 * then reveal the star title and image. A click on the background opens the loading screen and,
 * once loading finishes, hides the window, sets Time.timeScale back to 1 and returns to the main
 * role's city scene. The window is built once, lazily, through the instance singleton.
 */
using UnityEngine;

namespace VelteLix
{
  public class BarrierResultModule : ModuleInterfaceNGUI
  {
    private static BarrierResultModule _instance = null;
    public static BarrierResultModule instance 
    { 
      get 
      { 
        if (_instance == null) 
        { 
          _instance = new BarrierResultModule(); 
        } 
        
        return _instance; 
      } 
    }
    
    private Timer _time;
    /// <summary>
    /// Number of ticks the count-up takes; each tick adds 1/_maxLoopCount of the target to the
    /// shown values.
    /// </summary>
    private int _maxLoopCount = 20;
    private int _loopCount = 0;
    private int _destMoney;
    private int _destExp;
    private int _destStar;
    private BarrierResultView _root;

    public BarrierResultModule()
    {
      init();
    }

    private void init()
    {
      initWindow("BarrierResultView");
      _root = (BarrierResultView)view;
      _root.addEvent(_root.BG, Events.MOUSE_CLICK, closeClick);
      _time = new Timer(50, 0);
      _time.addEventListener(Events.TIMER, timerHandler);
    }

    private void closeClick(Events evt)
    {
      LoadingModule.instance.open(null, loadingCompleteGoPlaza, true);
    }

    private void loadingCompleteGoPlaza(Events evt)
    {
      hide();
      Time.timeScale = 1f;
      CityModule.instance.showCity(GameData.mainRole.uid, GameData.mainRole.screenName, null, null, GameConstants.citySceneName);
    }

    private void timerHandler(Events evt)
    {
      // The tick after the count reaches the maximum writes the exact targets, sets the title from
      // the 1-based star grade (index _destStar-1, so 0 to 4) and stops the timer.
      if(_loopCount >= _maxLoopCount)
      {
        _time.reset();
        _time.stop();
        _root.Money.text = _destMoney + string.Empty;
        _root.Exp.text = _destExp + string.Empty;
        
        _root.Title.text = GameConstants.starLevelTitle[_destStar -1]; 
        _root.StarLevelImage.spriteName = "star" + _destStar;
        _root.StarLevelImage.MakePixelPerfect();
        return;
      }
      
      _loopCount ++;
      
      // Example: _destMoney 1000 at tick 5 of 20 gives rate 0.25 and shows 250.
      float rate = (float)_loopCount / (float)_maxLoopCount;
      _root.Money.text = (int)(_destMoney * rate) + string.Empty;
      _root.Exp.text = (int)(_destExp * rate) + string.Empty;
    }

    public override void show()
    {
      base.show();
    }

    public override void hide()
    {
      base.hide();
    }

    public void showResult(int money, int exp, float destoryPercent, bool isWin)
    {
      show();
      int destStar = 1;
      destoryPercent = (destoryPercent <= 0) ? 0 : destoryPercent;
      destoryPercent = (destoryPercent >= 1) ? 1 : destoryPercent;
      // After clamping to 0..1 this is (int)(5p+1): p 0 gives 1, p 0.5 gives 3.5 truncated to 3,
      // and p 1 gives 6, which is capped to 5 below.
      destStar = (int)(destoryPercent / 2f * 10f + 1f);
      if(destStar < 1)
      {
        destStar = 1;
      }
      
      if(destStar > 5)
      {
        destStar = 5;
      }

      _destMoney = money;
      _destExp = exp;
      _destStar = destStar;
      _loopCount = 0;
      _root.Money.text = "0";
      _root.Exp.text = "0";
      _root.Title.text = string.Empty;
      _root.StarLevelImage.spriteName = "star1";
      _root.StarLevelImage.MakePixelPerfect();

      if(isWin == true)
      {
        _root.AnimationImage.spriteName = "cn_barrierR_win";
      }
      else
      {      
        _root.AnimationImage.spriteName = "cn_barrierR_fail";
      }
      
      _root.AnimationImage.MakePixelPerfect();
      _time.start();
    }
  }
}
