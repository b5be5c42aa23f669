/*
 * Button handlers for the shop screen: each writes a log line and then, except checkMoneyBut,
 * calls a ShopNGUI method. The component is looked up on the "OutPanel" object by name on every
 * click, so that object must exist and carry ShopNGUI. If it does not, Find returns null and
 * GetComponent throws.
 */
using UnityEngine;

public class ShopFunctionBtnClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void checkSkillBut()
	{
		Debug.Log("~~~~~~~~~~~checkSkillBut~~~~~~~~");

		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.clickSkill();
	}
	
	public void checkBagBut()
	{
		Debug.Log("~~~~~~~~~~~checkBagBut~~~~~~~~");
		
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.clickBag();
	}
	
	public void checkGunBut()
	{
		Debug.Log("~~~~~~~~~~~checkGunBut~~~~~~~~");
		
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.clickWeapon();
	}

	public void checkMoneyBut()
	{
		Debug.Log("~~~~~~~~~~~checkMoneyBut~~~~~~~~");
	}

	public void checkPowerBut()
	{
		Debug.Log("~~~~~~~~~~~checkPowerBut~~~~~~~~");
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.clickInnate();
	}

	public void clickBack()
	{
		Debug.Log("~~~~~~~~~~~checkPowerBut~~~~~~~~");
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.exitShop();
	}

	public void clickEnoughBack()
	{
		Debug.Log("~~~~~~~~~~~clickEnoughBack~~~~~~~~");
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.HideEnoughPanel();
	}
	
	public void clickLevelEnoughBack()
	{
		Debug.Log("~~~~~~~~~~~clickEnoughBack~~~~~~~~");
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.hideLevelEnoughPanel();
	}

	public void clickFastLevelUp()
	{
		Debug.Log("~~~~~~~~~~~clickFastLevelUp~~~~~~~~");
		ShopNGUI shopUI = GameObject.Find("OutPanel").GetComponent<ShopNGUI>();
		shopUI.fastLevelUp();
	}


}
