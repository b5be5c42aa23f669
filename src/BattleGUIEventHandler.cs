using UnityEngine;

/// <summary>
/// Handles the battle screen's buttons and panels (on the battle camera, beside BattleSceneNGUI
/// and OverlayPanelGUI): pause, the shop inside the battle, buying gold or diamonds, and what
/// follows the player's death. The buttons and panels reach it by message.
/// </summary>
public class BattleGUIEventHandler : MonoBehaviour
{
	protected BattleSceneNGUI nguiScript;
	protected OverlayPanelGUI panelGUI;
	protected BattleSceneManager sceneManager;

	protected BattleSceneManager SceneManager
	{
		get
		{
			if (!sceneManager)
			{
				GameObject go = GameObject.Find("BattleSceneManager");
				if (go != null)
				{
					sceneManager = go.GetComponent<BattleSceneManager>();
				}
			}
			return sceneManager;
		}
	}

	protected virtual void Awake()
	{
		nguiScript = GetComponent<BattleSceneNGUI>();
		panelGUI = GetComponent<OverlayPanelGUI>();
	}

	#region messages

	// From the overlay shop when gold or diamonds are short.
	void OnNotEnoughGold()
	{
		OnBuyGold();
	}

	void OnNotEnoughDiamond()
	{
		OnBuyDiamond();
	}

	// From the death panel when the resurrection costs more diamonds than the player has.
	void OnToZhiFuSDK()
	{
		OnBuyDiamond();
	}

	#endregion

	protected virtual void OnBuyGold()
	{
		GetComponent<MoneyPurchasePanel>().ShowBuyGold();
	}

	protected virtual void OnBuyDiamond()
	{
		GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
	}

	protected virtual void OnPause()
	{
		panelGUI.ShowPanel(PanelType.Pause);
	}

	protected virtual void OnOpenShop()
	{
		panelGUI.ShowPanel(PanelType.Shop);
	}

	/// <summary>
	/// Closes the shop panel; the battle screen takes input again.
	/// </summary>
	public virtual void OnCloseShop()
	{
		panelGUI.enabled = false;
		if (nguiScript != null)
		{
			nguiScript.EnableMainPanelEvent = true;
		}
	}

	protected virtual void OnPurchasePanelClose()
	{
		if (!panelGUI.enabled && nguiScript != null)
		{
			nguiScript.EnableMainPanelEvent = true;
		}
	}

	/// <summary>
	/// The player gave up after dying: the battle ends unfinished.
	/// </summary>
	public virtual void OnGiveupAfterDeath()
	{
		if (SceneManager != null)
		{
			SceneManager.OnExitBattleScene(false);
		}
	}

	/// <summary>
	/// The player paid to live again: the battle clock runs again.
	/// </summary>
	public virtual void OnManualResurrectionAfterDeath()
	{
		if (SceneManager != null)
		{
			SceneManager.OnPlayerRebirth();
		}
	}
}
