/*
 * Keeps item IDs in one comma-separated PlayerPrefs string and replays it into the runtime
 * inventory: SetInventory appends an ID, and GetInventoryItem, called from GameManager.Start, adds
 * each stored ID with quantity 1.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;

public class InventoryController : MonoBehaviour {
	public static InventoryController Api;
	// Use this for initialization
	void Awake () {
		Api = this;
	}
	
	void Start () {
		
	}

	public void SetInventory(int item){
		if (GetInventory() != string.Empty) {
			SaveInventory(GetInventory() + ","+ item.ToString());
		}else{
			SaveInventory(item.ToString());
		}
	}

	public void GetInventoryItem(){
		if (GetInventory() != string.Empty) {
			string itemString = GetInventory() + ",";
			// One slot per stored ID: "3,7" plus the added comma splits into three parts, giving a
			// 2-slot array that the loop fills.
			int[] itemArray = new int[itemString.Split(',').Length - 1];
			int count = 0;
			
			while (itemString != string.Empty){
				string temp = itemString.Substring(0,itemString.IndexOf(","));
				itemArray.SetValue(int.Parse(temp),count);
				itemString = itemString.Substring(itemString.IndexOf(",")+1);
				count ++;
			}
			if (itemArray.Length > 0){
				for (int i = 0; i < itemArray.Length; i++){
						KickStarter.runtimeInventory.Add(itemArray[i],1, false, 0);
				}
			}
		}
	}

	public static void SaveInventory(string item)
	{
		PlayerPrefs.SetString("InventoryItem", item);
	}

	public static string GetInventory()
	{
		return PlayerPrefs.GetString("InventoryItem",string.Empty);
	}
}
