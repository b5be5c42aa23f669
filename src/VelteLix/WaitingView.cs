/*
 * Declares the WaitingView window's container, animation sprite and background, and names them in
 * _nodeNames before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WaitingView:NUIInterface 
{

	public UIPanel FillContainer;

	public UISprite AnimationSprite;

	public UISprite WindowBG;

	public WaitingView()
	{
		_nodeNames = "FillContainer&AnimationSprite&WindowBG";
		_windowName = "WaitingView";		
		init();
	}

}

} 
