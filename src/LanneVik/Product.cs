using System;

namespace LanneVik
{
	/// <summary>
	/// Field names act as the JSON keys, so renaming one stops that value from loading.
	/// </summary>
	[Serializable]
	public class Product : Evrario.ServerObjectDocument
	{
		public string code;
		public string clientID;
		/// <summary>
		/// objectID of the ProductCategory.
		/// </summary>
		public string category;
		/// <summary>
		/// "subscription" or "non_consumable".
		/// </summary>
		public string productType;
		public int order;
		public bool showInShop;
		public bool active;
		public bool consumable;
		public bool requiresStoreReceipt;
		/// <summary>
		/// Only the first cost counts (ProductExtensions.GetCost).
		/// </summary>
		public Cost[] costs;
		public SideEffect[] sideEffects;
		public ExtraData extraData = new ExtraData();

		/// <summary>
		/// A price: value of the currency relatedCode.
		/// </summary>
		[Serializable]
		public class Cost
		{
			public string relatedCode;
			public int value;
		}

		/// <summary>
		/// What buying gives: quantity of the inventory item or currency relatedCode.
		/// </summary>
		[Serializable]
		public class SideEffect
		{
			public string relatedCode;
			public int quantity;
		}

		/// <summary>
		/// Unlock rules of a character; 0 means no such rule.
		/// </summary>
		[Serializable]
		public class ExtraData
		{
			public int rewardVideoRequirement;
			public int levelUnlockRequirement;
		}
	}
}
