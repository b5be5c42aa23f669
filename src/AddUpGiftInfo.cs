/*
 * Holds one cumulative-recharge gift. AddUpChongZhi fills ShouChongItems with the ordered rewards,
 * and slot i of the panel shows reward i. The level and the two click flags are plain stored
 * values with no logic of their own.
 */
using UnityEngine;
using System.Collections.Generic;

// gift info
public class AddUpGiftInfo {
	public int GiftLevel
    {
        get; set;
    }
	
	private List<ShouChongItem> shouChongItems;
	
	public List<ShouChongItem> ShouChongItems
    {
        get
        {
            return shouChongItems;
        }
        set
        {
			shouChongItems = value;
        }
    }
	
	private bool _canClick;
	
	public bool CanClick
    {
        get
        {
            return _canClick;
        }
        set
        {
			_canClick = value;
        }
    }
	
	private bool _hasClick;
	
	public bool HasClick
    {
        get
        {
            return _hasClick;
        }
        set
        {
			_hasClick = value;
        }
    }

	public AddUpGiftInfo () {
	}
}
