using Game.Inventory;
using Server;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Az item window opcióit tároló class.
/// </summary>
public class InventoryControls : MonoBehaviour
{
    #region Members
    public static InventoryControls inventoryControls;

	/// <summary>
	/// Az item window.
	/// </summary>
    public GameObject window;

	public GameObject checkDropWindow;

	public static bool isRefresh;

	/// <summary>
	/// Jelzi, hogy az item fel van-e véve.
	/// </summary>
	public bool isEquipped;
	#endregion

	#region Program

	/// <summary>
	/// Statikus példány beállítása.
	/// </summary>
	private void Awake()
	{
		inventoryControls = this;
	}

	private void Start()
	{
		// Both windows start hidden until opened from their events.
		window.SetActive(false);
		checkDropWindow.SetActive(false);
	}
	#endregion

	#region Controllers

    /// <summary>
    /// Megnyitja a drop ellenőrző ablakot, ha nincs nyitva. Bele szükséges tenni
    /// az eventbe.
    /// </summary>
    public void switchDropWindow()
	{
		// Opens only; an already open window is left as it is.
		if (!checkDropWindow.active)
			checkDropWindow.SetActive(true);	
	}

	/// <summary>
	/// Fel szeretnénk vagy le szerentnénk venni a felszerelést? Akkor ez
	/// a function meghívódik.
	/// </summary>
	public void equipItem()
	{
		// "Level" must exist in the window data and parse as a float; below that level nothing
		// happens and the window stays open.
		if (GameLogic.playerBase["Level"] >= float.Parse(ItemWindow.windowData["Level"]))
        {
			// isEquipped chooses between unwearing and wearing the same inventory id.
			if (!isEquipped)
			{
				DataClass.wearItem(ItemWindow.currentInvID);
			}
			else
			{
				DataClass.unwearItem(ItemWindow.currentInvID);
			}
			window.SetActive(false);
		}
	}

	/// <summary>
	/// Szeretnénk eldobni a felszerelést? Itt van az action
	/// hozzá.
	/// </summary>
	public void dropItem()
	{
		// Both branches send the same delete request.
		if (!isEquipped)
			DataClass.deleteItem(ItemWindow.currentInvID);
		else
			DataClass.deleteItem(ItemWindow.currentInvID);

		// Clears the confirm window and the stats before hiding the item window.
		closeWindow();
		window.SetActive(false);
	}

	/// <summary>
	/// Window visszavonása.
	/// </summary>
	public void closeWindow()
	{
		checkDropWindow.SetActive(false);
		// Resets every stat entry to its default value; the array length stays the same.
		Array.Clear(ItemWindow.stats, 0, ItemWindow.stats.Length);
	}

	/// <summary>
	/// Window megjelenítése.
	/// </summary>
	public void openWindow()
	{
		window.SetActive(true);
	}
	#endregion
}
