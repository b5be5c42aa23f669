using UnityEngine;

/// <summary>
/// What a killed zombie or a broken object leaves behind: gold with goldProb, and the items of its
/// DropItem table row (itemName). With goldItemMutual, a gold drop means no items.
/// </summary>
public class DropItem : MonoBehaviour
{
	[HideInInspector]
	public SingleDropItemImp dropMethod;

	public string itemName;
	public float goldProb;
	public bool goldItemMutual;
	public string goldPrefabName = "gold_1";
	// Gold coins one drop is split into, at most.
	public int goldPieces = 3;

	private int actualDropGold;

	public int ActualDropGold
	{
		get { return actualDropGold; }
		set { actualDropGold = value; }
	}

	void Awake()
	{
		if (dropMethod == null)
		{
			dropMethod = new SingleDropItemImp(this);
		}
	}

	public void OnDropItem()
	{
		if (dropMethod == null)
		{
			dropMethod = new SingleDropItemImp(this);
		}
		dropMethod.OnDropItem();
	}
}
