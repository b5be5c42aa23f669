/*
 * Declares the widgets of the RoleTrainView window as an NUIInterface; the constructor lists these
 * same field names, in declaration order and separated by &, in _nodeNames.
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class RoleTrainView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton HighLevelTrainStartButton;

	public UIImageButton CloseTrainButton;

	public UIImageButton DelTrainTimeButton;

	public UIImageButton AddTrainTimeButton;

	public UIImageButton ExpRecvButton;

	public UIImageButton HighLevelTrainStopButton;

	public UILabel TimeUpLabel;

	public UILabel HightLevelTrainMoney;

	public UILabel HightLevelTrainExpLabel;

	public UILabel HightLevelTrainMoneyLabel;

	public UILabel HightLevelTrainLabel;

	/// <summary>
	/// SetTrainTime is the only UIInput here, paired with the SetTrainTimeText label.
	/// </summary>
	public UIInput SetTrainTime;

	public UILabel SetTrainTimeText;

	public UILabel HightLevelTrainExp;

	public UISlicedSprite TarinBG;

	public RoleTrainView()
	{
		// Set before init() runs; names are spelled exactly as the fields, including TarinBG and
		// the Hight prefix.
		_nodeNames = "FillContainer&HighLevelTrainStartButton&CloseTrainButton&DelTrainTimeButton&AddTrainTimeButton&ExpRecvButton&HighLevelTrainStopButton&TimeUpLabel&HightLevelTrainMoney&HightLevelTrainExpLabel&HightLevelTrainMoneyLabel&HightLevelTrainLabel&SetTrainTime&SetTrainTimeText&HightLevelTrainExp&TarinBG";
		_windowName = "RoleTrainView";		
		init();
	}

}

} 
