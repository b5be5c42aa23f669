/*
 * Declares the WorldMapView window's navigation buttons and the POSX and POSY input fields, and
 * names them in _nodeNames before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WorldMapView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIPanel TopRightContainer;

	public UIImageButton GoButton;

	public UIImageButton GoCityButton;

	public UIImageButton GoSelfButton;

	public UIInput POSX;

	public UIInput POSY;

	public WorldMapView()
	{
		_nodeNames = "FillContainer&TopRightContainer&GoButton&GoCityButton&GoSelfButton&POSX&POSY";
		_windowName = "WorldMapView";		
		init();
	}

}

} 
