/*
 * Declares the widgets of the TaFangSelBarrierView window, two map panels of seven buttons each
 * plus paging controls, and names them in _nodeNames before init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class TaFangSelBarrierView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIPanel Map1;

	public UISprite BG1;

	/// <summary>
	/// Map 1's buttons are declared as 02, 03, 04, 07, 05, 06, 01, and _nodeNames keeps that order;
	/// Map 2's run 01 to 07.
	/// </summary>
	public UIImageButton BS1_02;

	public UIImageButton BS1_03;

	public UIImageButton BS1_04;

	public UIImageButton BS1_07;

	public UIImageButton BS1_05;

	public UIImageButton BS1_06;

	public UIImageButton BS1_01;

	public UIPanel Map2;

	public UISprite BG2;

	public UIImageButton BS2_01;

	public UIImageButton BS2_02;

	public UIImageButton BS2_03;

	public UIImageButton BS2_04;

	public UIImageButton BS2_05;

	public UIImageButton BS2_06;

	public UIImageButton BS2_07;

	public UIImageButton CloseButton;

	public UILabel CurrentMap;

	public UIImageButton PrevMapButton;

	public UIImageButton NextMapButton;

	public TaFangSelBarrierView()
	{
		// Assigned before init() runs, so init sees this window's values.
		_nodeNames = "FillContainer&Map1&BG1&BS1_02&BS1_03&BS1_04&BS1_07&BS1_05&BS1_06&BS1_01&Map2&BG2&BS2_01&BS2_02&BS2_03&BS2_04&BS2_05&BS2_06&BS2_07&CloseButton&CurrentMap&PrevMapButton&NextMapButton";
		_windowName = "TaFangSelBarrierView";		
		init();
	}

}

} 
