/*
 * Declares the WindowBGView window's container and background sprite and names them before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WindowBGView:NUIInterface 
{

	public UIPanel FillContainer;

	public UISprite WinBG;

	public WindowBGView()
	{
		_nodeNames = "FillContainer&WinBG";
		_windowName = "WindowBGView";		
		init();
	}

}

} 
