/*
 * Runs the stage-select window, which pages through map panels and lets the player pick a stage
 * button. Buttons are found by reflection on the view under field names "BS<map>_<two-digit
 * stage>", and each page shows only the buttons whose GameObject name is a key of
 * GameData.barrierXMLMap. goMap, goNextMap, goPreMap and the paging buttons clamp _currentMapIndex
 * to the map list and redraw the page label. Picking a configured stage opens the loading screen
 * and hides the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
  public class TowerFightSelectModule : ModuleInterfaceNGUI
  {
    private static TowerFightSelectModule _instance = null;
    public static TowerFightSelectModule instance 
    { 
      get 
      { 
        if (_instance == null) 
        { 
          _instance = new TowerFightSelectModule(); 
        } 
        
        return _instance; 
      } 
    }

    private TaFangSelBarrierView _root;
    private List<GameObject> _mapList;
    private int _currentMapIndex = 0;
    /// <summary>
    /// Stage buttons per map; getBarrierList uses it with two-digit padding to build the names
    /// BS1_01 to BS2_07.
    /// </summary>
    private int _oneMapBarrierCount = 7;

    public TowerFightSelectModule()
    {
      init();
    }
    
    private void init()
    {
      initWindow("TaFangSelBarrierView");
      _root = (TaFangSelBarrierView)view;
      _mapList = new List<GameObject>();
      _mapList.Add(_root.Map1.gameObject);
      _mapList.Add(_root.Map2.gameObject);

      getBarrierList();
      _root.addEvent(_root.NextMapButton, Events.MOUSE_CLICK, nextMapClick);
      _root.addEvent(_root.PrevMapButton, Events.MOUSE_CLICK, prevMapClick);
      _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, goPlazaClick);

      _root.CurrentMap.text = (_currentMapIndex+1) + "/" + _mapList.Count;
      
      // prevMapClick from index 0 clamps back to 0, so during construction this shows the first
      // map and filters its buttons.
      prevMapClick(null);
      hideSelectMapButton();
    }
    
    //隐藏地图选择按钮
    private void hideSelectMapButton()
    {
      GameObjectUtil.hide(_root.NextMapButton.gameObject);
      GameObjectUtil.hide(_root.PrevMapButton.gameObject);
    }
    
    private void getBarrierList()
    {
      int i, j, k;
      UIImageButton button = null;
      GameObject go = null;
      for(j=_mapList.Count, i=0; i<j; i++)
      {
        for(k=0; k<_oneMapBarrierCount; k++)
        {
          button = (UIImageButton)ClassUtil.getFieldValue(_root, "BS" + (i+1) + "_" + StringUtil.zeroPadding("" + (k+1), 2));
          if(button == null)
          {
            // Missing fields are skipped, so a map may have fewer than seven buttons wired.
            continue;
          }
          
          _root.addEvent(button, Events.MOUSE_CLICK, selectButtonClick);
        }
        
        go = _mapList[i];
        if(go == null)
        {
          continue;
        }
        
        // All maps start hidden; the later page call shows one of them.
        GameObjectUtil.hide(go);
      }
    }

    private void selectButtonClick(Events evt)
    {
      GameObject go = (GameObject)evt.data.get("go");
      if(go == null)
      {
        return;
      }
      
      // Button GameObject names double as stage keys, so a button without a matching key is
      // refused with an alert.
      if(GameData.barrierXMLMap.contains(go.name) == false)
      {
        Debug.Log(go.name + " no find barrier in excel");
        AlertModule.instance.alert("没有配置该关卡");
        return;
      }

      LoadingModule.instance.open(null, loadingWindowComplete, true);
      
      hide();
    }

    //装载怪物 对战
    private void loadingWindowComplete(Events evt)
    {
      hide();
    }

    private void goPlazaClick(Events evt)
    {
      LoadingModule.instance.open(null, loadingCompleteGoPlaza);
    }

    private void loadingCompleteGoPlaza(Events evt)
    {
      hide();
    }

    ////
    //显示下一页
    ////
    public void goNextMap()
    {
      nextMapClick(null);
    }

    ////
    //显示上一页
    ////
    public void goPreMap()
    {
      prevMapClick(null);
    }

    ////
    //显示到指定页
    ////
    public void goMap(int index)
    {
      _currentMapIndex = index;
      // Clamped at both ends: with two maps, goMap(5) shows the second map with the label "2/2",
      // and goMap(-3) shows the first.
      if(_currentMapIndex >= _mapList.Count)
      {
        _currentMapIndex = _mapList.Count-1;
      }

      if(_currentMapIndex < 0)
      {
        _currentMapIndex = 0;
      }

      GameObject go;
      for(int i=0; i<_mapList.Count; i++)
      {
        go = _mapList[i];
        if(_currentMapIndex == i)
        {
          GameObjectUtil.show(go);
        }
        else
        {
          GameObjectUtil.hide(go);
        }
      }
      
      _root.CurrentMap.text = (_currentMapIndex+1) + "/" + _mapList.Count;
      
      hideNoFightButton();
    }

    ////
    //点击到下一页
    ////
    private void nextMapClick(Events evt)
    {
      // Stops at the last map instead of wrapping.
      _currentMapIndex ++;
      if(_currentMapIndex >= _mapList.Count)
      {
        _currentMapIndex = _mapList.Count-1;
      }
      
      GameObject go;
      for(int i=0; i<_mapList.Count; i++)
      {
        go = _mapList[i];
        if(_currentMapIndex == i)
        {
          GameObjectUtil.show(go);
        }
        else
        {
          GameObjectUtil.hide(go);
        }
      }
      
      _root.CurrentMap.text = (_currentMapIndex+1) + "/" + _mapList.Count;

      hideNoFightButton();
    }

    ////
    //点击到上一页
    ////
    private void prevMapClick(Events evt)
    {
      _currentMapIndex --;
      if(_currentMapIndex < 0)
      {
        _currentMapIndex = 0;
      }
      
      GameObject go;
      for(int i=0; i<_mapList.Count; i++)
      {
        go = _mapList[i];
        if(_currentMapIndex == i)
        {
          GameObjectUtil.show(go);
        }
        else
        {
          GameObjectUtil.hide(go);
        }
      }
      
      _root.CurrentMap.text = (_currentMapIndex+1) + "/" + _mapList.Count;
      
      hideNoFightButton();
    }
    
    private void hideNoFightButton()
    {
      UIImageButton button;
      // The page number is 1-based here to match the map number in the field names.
      int index = _currentMapIndex+1;
      for(int i=1; i<=_mapList.Count; i++)
      {
        for(int j=1; j<=7; j++)
        {
          // "_0" + j matches getBarrierList's two-digit padding only for single-digit j, which the
          // fixed bound of 7 keeps. The result is used without a null check, so the fields
          // BS<i>_01 to BS<i>_07 must exist on the view for every map.
          button = ClassUtil.getFieldValue(_root, "BS" + i + "_0" + j) as UIImageButton;
          if(index == i)
          {
            if(GameData.barrierXMLMap.contains(button.gameObject.name) == false)
            {
              GameObjectUtil.hide(button.gameObject);
            }
            else
            {
              GameObjectUtil.show(button.gameObject);
            }
          }
          else
          {
            GameObjectUtil.hide(button.gameObject);
          }
        }
      }
    }

    public override void show()
    {
      base.show();
      hideSelectMapButton();
      // Re-applies the current page on every show, so button visibility follows any change in
      // barrierXMLMap.
      goMap(_currentMapIndex);
    }
    
    public override void hide()
    {
      base.hide();
      hideSelectMapButton();
    }
  }
}
