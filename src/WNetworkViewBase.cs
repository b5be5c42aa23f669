using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marks an object that is the same on every client of a networked battle: messages about it
/// carry its ViewID. Every view is kept in a list so a message can find its object.
/// </summary>
public abstract class WNetworkViewBase : MonoBehaviour
{
	private static List<WNetworkViewBase> views = new List<WNetworkViewBase>();

	public uint ViewID;

	protected virtual void Awake()
	{
		if (!views.Contains(this))
		{
			views.Add(this);
		}
	}

	protected virtual void OnDestroy()
	{
		views.Remove(this);
	}

	/// <summary>
	/// The views with this id (a player's own object and its copies on other clients of the same
	/// process share it).
	/// </summary>
	public static List<WNetworkViewBase> FindAll(uint viewID)
	{
		List<WNetworkViewBase> found = new List<WNetworkViewBase>();
		foreach (WNetworkViewBase view in views)
		{
			if (view != null && view.ViewID == viewID)
			{
				found.Add(view);
			}
		}
		return found;
	}

	/// <summary>
	/// The object of the first view with this id, or null.
	/// </summary>
	public static GameObject Find(uint viewID)
	{
		foreach (WNetworkViewBase view in views)
		{
			if (view != null && view.ViewID == viewID)
			{
				return view.gameObject;
			}
		}
		return null;
	}
}
