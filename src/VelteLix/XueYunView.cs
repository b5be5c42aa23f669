/*
 * Declares the XueYunView window's container and single sprite and names them before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class XueYunView:NUIInterface 
{

	public UIPanel FillContainer;

	public UISprite XueYun;

	public XueYunView()
	{
		_nodeNames = "FillContainer&XueYun";
		_windowName = "XueYunView";		
		init();
	}

}

} 
