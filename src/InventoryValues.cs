/*
 * Every frame sums the Gear values of eight worn slots and shows the total, rounded to a whole
 * number, in the first two gearText entries. Each value is parsed with the invariant culture, so
 * "12.5" reads as twelve and a half whatever the player's locale. The sum is computed once per
 * text entry, so twice per frame.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class InventoryValues : MonoBehaviour
{
	#region Transforms
	public Text[] gearText;
	public Transform shoes;
	public Transform leg;
	public Transform shoulders;
	public Transform helmet;
	public Transform chest;
	public Transform cape;
	public Transform offHand;
	public Transform mainHand;
	#endregion

	#region Functionalities
	private void Update()
	{
		updateText();
	}

	/// <summary>
	/// Szöveg frissítés.
	/// </summary>
	public void updateText()
	{
		gearText[0].text = calcGear().ToString("0");
		gearText[1].text = calcGear().ToString("0");
	}

	/// <summary>
	/// Gear számítások.
	/// </summary>
	private float calcGear()
	{
		// Each slot's data needs a Gear key or the indexer throws; Inventory.checkDict adds Gear
		// as "0" to data without Level. For example 10.5 plus 2 plus six zeros gives 12.5.
		float gear = float.Parse(shoes.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(leg.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(shoulders.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(helmet.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(chest.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(cape.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture) +
					 float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Gear"], CultureInfo.InvariantCulture);
		return gear;	
	}
	#endregion
}
