/*
 * Keeps a fixed set of item slots built from screen positions, maps each slot to the item in it
 * (or null), and lets a single touch drag items between slots, swapping with any item it passes
 * over. Draw must be called every GUI frame: it first runs Update, which moves items and handles
 * the touch, then draws items and slot frames. itemSet is the slot-to-item map, and itemList is
 * the list of items that get drawn. When slots change, items with ID above 4000 are written to the
 * selected character's outfit.currentSkill, and items with ID above 1000 to
 * PlayerStoreData.itemPackage, in each case at the slot's index.
 */
using System.Collections.Generic;
using UnityEngine;

public  class PackageBoard
{
	const int NONE = 0;
	const int DRAG_ITEM = 1;

	public ShopGUI commonData;
	private Texture2D placeHLTex;
	
	List<ItemPlace> placeList;
	List<DragableItemBase> itemList;
	Dictionary<ItemPlace,DragableItemBase> itemSet;
	
	//current drag item
	DragableItemBase dragItem;
	/// <summary>
	/// Index of the first droppable slot close to the drag point, or -1 when no slot is close.
	/// </summary>
	int nearestPlaceIndex=-1;
	int dragState = NONE;
	int fallbackIndex;//备用位置, 当drop的位置不合法时, 将item恢复到备用位置上
	Vector2 lastDragTouch;
	
	public PackageBoard(Vector2[] places)
	{
		  
		placeList=new List<ItemPlace>();
		itemList=new List<DragableItemBase>();
		itemSet=new Dictionary<ItemPlace,DragableItemBase>();
		
		int i=0;
		foreach(Vector2 vec in places)
		{
			// The slot index equals its position in placeList, and it is also the index used in
			// currentSkill and itemPackage.
			ItemPlace place=new ItemPlace(vec,i);
			itemSet.Add(place,null);
			placeList.Add(place);
			i++;
		}
	}

    public void RemoveItem(int placeIndex)
    {
        // Only takes the item out of the draw list and empties the slot; PlayerStoreData is left
        // unchanged.
        if(itemSet[placeList[placeIndex]] != null)
        {
            itemList.Remove(itemSet[placeList[placeIndex]]);
            itemSet[placeList[placeIndex]] = null;
        }
    }

	public void AddItem(DragableItemBase item, int placeIndex)
	{
        // Null items and the health potion are ignored. An item already in the slot is dropped
        // from the draw list before the new item takes the slot.
        if (item != null && item.ID!= PlayerItemSkill.HealthPotionID)
        {
            if (itemSet[placeList[placeIndex]] != null)
            {
                itemList.Remove(itemSet[placeList[placeIndex]]);
            }
			item.SetPlace(placeList[placeIndex]);
            itemSet[placeList[placeIndex]] = item;
            itemList.Add(item);
			UpdateCharacterSkillOutfit();
		}
	}
	
	//此处没有确保index位置上没有物品
	public void SetItem(DragableItemBase item, int placeIndex)
	{
		// Unlike AddItem, this neither adds the item to itemList nor updates PlayerStoreData, so
		// the item is drawn only if it is already listed.
		if(item!=null)
			item.SetPlace(placeList[placeIndex]);
		
		itemSet[placeList[placeIndex]]=item;
	}
	
	public void SetItem(DragableItemBase item, ItemPlace place)
	{
		if(item!=null)
			item.SetPlace(place);
		
		itemSet[place]=item;
	}
	
	public void LockPlace(int placeIndex)
	{
		placeList[placeIndex].dragable=false;
	}
	
	public void Draw(Rect rect)
	{
		// Input and movement are handled before drawing, so items are drawn at this frame's
		// positions.
		Update(rect);
		foreach(DragableItemBase item in itemList)
		{
			if(item != null)
				item.OnDrawItem(rect.x,rect.y);
		}
		
		for(int i=0;i<placeList.Count;i++)
		{
			DrawPlace(placeList[i].pos+new Vector2(CsGUI.CX(3),CsGUI.CY(3)),commonData.skillIconFrame);
		}
	}

	/// <summary>
	/// True only when slot 0 holds an item and slot 1 is empty; needs at least two slots.
	/// </summary>
	public bool getPlaceCount()
	{
		if(itemSet[placeList[0]] != null && itemSet[placeList[1]] == null)
		{
			return true;
		}
		return false;
	}
	
	void Update(Rect rect)
	{
        foreach (DragableItemBase item in itemList)
        {
            item.UpdatePos();
        }

		if(dragState==NONE)
		{
			if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
			{
				Vector2 vec = Input.touches[0].position;
				// Touch coordinates start at the bottom left, while GUI rectangles start at the
				// top left.
				vec.y = Screen.height - vec.y;
			
				int idx=0;
				foreach(ItemPlace place in placeList)
				{
					if(place.dragable && itemSet[place]!=null )
					{
						if(itemSet[place].IsHit(vec.x,vec.y)){
							fallbackIndex=idx;
							
							dragItem=itemSet[place];
							
							dragState=DRAG_ITEM;
							lastDragTouch=Input.touches[0].position;

							//remove from PlayerStoreData.Package
							if (itemSet[place].ID>4000)
							{
                                // The store entry is cleared when the item is picked up, and it is
                                // written again on drop by UpdateCharacterSkillOutfit.
                                PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[place.placeIndex] = -1;
							}
							else if (itemSet[place].ID>1000)
								PlayerStoreData.Instance.itemPackage[place.placeIndex]=-1;
							
							itemSet[place]=null;
							
							break;
						}
					}
					
					idx++;
				}
			}
		}
		else if(dragState==DRAG_ITEM)
		{
			// Once the finger lifts, the last known touch position is used for the release.
			if(Input.touchCount>0)
				lastDragTouch=Input.touches[0].position;
			Vector2 vec = lastDragTouch;
			vec.y = Screen.height - vec.y;
			vec.x=Mathf.Clamp(vec.x,rect.xMin,rect.xMax);
			vec.y=Mathf.Clamp(vec.y,rect.yMin,rect.yMax);
			
			dragItem.SetCenterPos(vec);
			
			ItemPlace closePlace=null;
			// The scan picks the first close droppable slot in list order, which is not always the
			// closest one.
			nearestPlaceIndex=0;
			
			foreach(ItemPlace place in placeList)
			{
				if(place.dragable && place.IsClose(vec))
				{
					closePlace=place;
					break;
				}
				nearestPlaceIndex++;
			}
			if(closePlace==null)
				nearestPlaceIndex=-1;
			
			//move item to the place we fall on it, and replace fallback position with closePlace item
			if( closePlace != null && itemSet[closePlace]!=null )
			{
				// The occupant moves back to the fallback slot, and the now-empty close slot
				// becomes the new fallback. Example: when dragging from slot 0 over slot 2 that
				// holds B, B moves to slot 0 and fallbackIndex becomes 2.
				itemSet[closePlace].SetTargetPlace(placeList[fallbackIndex]);
				itemSet[placeList[fallbackIndex]]=itemSet[closePlace];
				itemSet[closePlace]=null;
				
				fallbackIndex=nearestPlaceIndex;
			}
			
			if(Input.touchCount<1 || Input.touches[0].phase == TouchPhase.Ended
				|| Input.touches[0].phase == TouchPhase.Canceled)
			{
				if(closePlace!=null && itemSet[closePlace]==null)
				{
						dragItem.SetTargetPlace(closePlace);
						itemSet[closePlace]=dragItem;
				}
				else
				{
					// When the drop is not on an empty close slot, the item returns to the
					// fallback slot.
					dragItem.SetTargetPlace(placeList[fallbackIndex]);
					itemSet[placeList[fallbackIndex]]=dragItem;
				}
				
				UpdateCharacterSkillOutfit();
				
				dragState=NONE;
			}
		}
	}
	
	void DrawPlace(Vector2 centerPos, Texture2D tex)
	{
		// Draws a square frame about 125 units wide centred on the point; the width is also scaled
		// with CY.
		GUI.DrawTexture(new Rect(centerPos.x-CsGUI.CX(62),centerPos.y-CsGUI.CY(62),CsGUI.CY(125),CsGUI.CY(125)),tex);
	}
	
	void UpdateCharacterSkillOutfit()
	{
		//update skills in outfit
		for(int i=0;i<placeList.Count;i++)
		{
			DragableItemBase item=itemSet[placeList[i]];
			if(item!=null)
			{
				if(item.ID>4000)
				{
                    PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] = item.ID;
				}
				else if (item.ID>1000)
				{
					//catch 2007 火箭助力, 因为这个在物品中, 但是要放到角色中的
					if(item.ID != PlayerItemSkill.HealthPotionID) 
                        PlayerStoreData.Instance.itemPackage[i] = item.ID;
				}
			}
		}
	}
}
