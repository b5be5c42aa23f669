using UnityEngine;

/// <summary>
/// A battle item button: the item's icon, how many the player has, and its price (in gold or
/// diamonds) for buying one on the spot when none is left.
/// </summary>
public class ItemButton : MonoBehaviour {

	public int itemSkillID;

	public UISprite itemIcon;

	public UILabel numberLabel;

	public UILabel priceLabel;

	public UISprite goldIcon;

	public UISprite diamondIcon;

	// Covers the icon while the item cannot be used.
	public UISprite disableMask;

	private int number;
	private bool isEnable = true;

	public int Number
	{
		get { return number; }
		set
		{
			number = value;
			if (numberLabel)
			{
				numberLabel.text = number.ToString();
			}
			// The price shows only when none is left, as a press then buys one.
			if (priceLabel)
			{
				priceLabel.gameObject.SetActive(number <= 0);
			}
		}
	}

	public bool IsEnable
	{
		get { return isEnable; }
		set
		{
			isEnable = value;
			if (collider)
			{
				collider.enabled = value;
			}
			if (disableMask)
			{
				disableMask.fillAmount = value ? 0 : 1;
			}
		}
	}

	public void SetItemButton(int itemID, string spriteName, int num, int price, bool useGold)
	{
		itemSkillID = itemID;
		if (itemIcon)
		{
			itemIcon.spriteName = spriteName;
		}
		if (priceLabel)
		{
			priceLabel.text = price.ToString();
		}
		if (goldIcon)
		{
			goldIcon.gameObject.SetActive(useGold);
		}
		if (diamondIcon)
		{
			diamondIcon.gameObject.SetActive(!useGold);
		}
		Number = num;
	}
}
