/*
 * Lazily created singleton window bound to the "BuildTowerView" layout. Construction builds the
 * window once, and show and hide only forward to the base class.
 */
using UnityEngine;

namespace VelteLix
{
  public class TowerFightBuildTowerModule : ModuleInterfaceNGUI
  {
    private static TowerFightBuildTowerModule _instance = null;
    public static TowerFightBuildTowerModule instance 
    { 
      get 
      { 
        if (_instance == null) 
        { 
          _instance = new TowerFightBuildTowerModule(); 
        } 
        
        return _instance; 
      } 
    }
    
    public TowerFightBuildTowerModule()
    {
      initWindow("BuildTowerView");
    }
    
    public override void show()
    {
      base.show();
    }
    
    public override void hide()
    {
      base.hide();
    }
  }
}
