using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drops for a single-player battle: the dice are rolled here and the gold and item pickups are
/// put in the scene where the owner is.
/// </summary>
public class SingleDropItemImp
{
	private DropItem owner;

	public SingleDropItemImp(DropItem owner)
	{
		this.owner = owner;
	}

	public void OnDropItem()
	{
		Vector3 pos = owner.transform.position;
		bool droppedGold = false;
		if (owner.ActualDropGold > 0 && Random.value < owner.goldProb)
		{
			int pieces = Mathf.Clamp(owner.goldPieces, 1, owner.ActualDropGold);
			CommonFunction.DropGold(owner.goldPrefabName, pos, owner.ActualDropGold, Mathf.Max(1, owner.ActualDropGold / pieces));
			droppedGold = true;
		}
		if (droppedGold && owner.goldItemMutual)
		{
			return;
		}
		foreach (int itemID in RollItems())
		{
			GameObject prefab = Resources.Load("Item/DropItem_" + itemID) as GameObject;
			if (prefab == null)
			{
				continue;
			}
			Object.Instantiate(prefab, CommonFunction.getRoadPosition(pos) + new Vector3(0, 0.2f, 0), Quaternion.identity);
		}
	}

	// Each item of the owner's row comes with its own chance.
	private List<int> RollItems()
	{
		List<int> items = new List<int>();
		DropItemObject data;
		if (string.IsNullOrEmpty(owner.itemName) || !StaticGameData.DropItemObjMap.TryGetValue(owner.itemName, out data))
		{
			return items;
		}
		if (data.ItemIDs == null || data.Odds == null)
		{
			return items;
		}
		for (int i = 0; i < data.ItemIDs.Length && i < data.Odds.Length; i++)
		{
			if (Random.value < data.Odds[i])
			{
				items.Add(data.ItemIDs[i]);
			}
		}
		return items;
	}
}
