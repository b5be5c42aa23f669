/*
 * Carries the display and pricing data for one shop entry into
 * ConversionItemScript.SettingItemInfo. ArrayId indexes the PlayerStoreData gift arrays, and
 * SellTokenCount and PayTokenCount are strings that must parse as integers when the entry is
 * clicked.
 */
using UnityEngine;

public class ConversionItemInfo
{
   public ConversionItemInfo () {
	}
	
	public int ItemId
    {
        get; set;
    }
	
	public ConversionItemType ItemType
    {
        get; set;
    }
	
	public Texture MainTokenIcon
    {
        get; set;
    }

	public int SpecialValue
    {
        get; set;
    }

	public Texture SellTokenIcon
    {
        get; set;
    }

	public string SellTokenCount
    {
        get; set;
    }
	
	public Texture PayTokenIcon
    {
        get; set;
    }
	
	public string PayTokenCount
    {
        get; set;
    }

	public bool HasNotRetiving
    {
        get; set;
    }
	
	public bool SelectState
    {
        get; set;
    }
	
	public int ArrayId
    {
        get; set;
    }
	
}
