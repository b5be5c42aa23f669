/*
 * Declares the WuQiPianView window's container and background sprite and names them before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WuQiPianView:NUIInterface 
{

	public UIPanel FillContainer;

	public UISprite BG;

	public WuQiPianView()
	{
		_nodeNames = "FillContainer&BG";
		_windowName = "WuQiPianView";		
		init();
	}

}

} 
