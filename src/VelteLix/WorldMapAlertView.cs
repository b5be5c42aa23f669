/*
 * Declares the WorldMapAlertView window's container, fight and look buttons and background
 * sprites, and names them in _nodeNames before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WorldMapAlertView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIPanel Container;

	public UIImageButton AlertFightButton;

	public UIImageButton LookUserButton;

	public UISprite WindowBG;

	public UISprite WindowBGBottom;

	public WorldMapAlertView()
	{
		_nodeNames = "FillContainer&Container&AlertFightButton&LookUserButton&WindowBG&WindowBGBottom";
		_windowName = "WorldMapAlertView";		
		init();
	}

}

} 
