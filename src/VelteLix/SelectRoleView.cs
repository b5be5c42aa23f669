/*
 * Declares the widgets of the SelectRoleView window, an input, a label, an OK button and two head
 * sprites, and names them in _nodeNames before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class SelectRoleView:NUIInterface 
{

	public UIPanel FillContainer;

	public UISprite BG;

	public UIInput Input;

	public UILabel Label;

	public UIImageButton OkButton;

	public UISprite Role1Head;

	public UISprite Role2Head;

	public SelectRoleView()
	{
		_nodeNames = "FillContainer&BG&Input&Label&OkButton&Role1Head&Role2Head";
		_windowName = "SelectRoleView";		
		init();
	}

}

} 
