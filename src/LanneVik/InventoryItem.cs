using System;

namespace LanneVik
{
	/// <summary>
	/// Field names act as the JSON keys, so renaming one stops that value from loading.
	/// </summary>
	[Serializable]
	public class InventoryItem : Evrario.ServerObjectDocument
	{
		public string code;
		public string clientID;
		/// <summary>
		/// objectID of the InventoryCategory.
		/// </summary>
		public string categoryID;
		/// <summary>
		/// objectID of the ItemRarity.
		/// </summary>
		public string itemRarityID;
		/// <summary>
		/// The VIP rarity's objectID for the VIP pack, else empty.
		/// </summary>
		public string itemRarityVipID;
		/// <summary>
		/// The products that give this item.
		/// </summary>
		public PurchaseRule[] purchaseRules;
	}
}
