/*
 * Extension helpers that read a Product's cost and side effects. Cost and cost currency come only
 * from the first entry of costs, while the side-effect helpers walk the whole sideEffects array
 * and skip null entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LanneVik
{
	public static class ProductExtensions
	{
		public static int GetCost(this Product obj) 
		{
			// -1 signals that there is no cost entry, which keeps it distinct from a real zero
			// cost.
			int cost = -1;
			if(obj.costs != null && obj.costs.Length > 0)
			{
				cost = obj.costs[0].value;
			}
			return cost;
		}

		public static string GetCostCurrency(this Product obj) 
		{
			string currencyCode = string.Empty;
			if(obj.costs != null && obj.costs.Length > 0)
			{
				currencyCode = obj.costs[0].relatedCode;
			}
			return currencyCode;
		}

		public static List<string> GetInventoryItemCodes(this Product obj) 
		{
			List<string> inventoryItemCodes = new List<string>();
			if(obj.sideEffects != null)
			{
				for (int i = 0; i < obj.sideEffects.Length; i++) 
				{
					Product.SideEffect sideEffect = obj.sideEffects [i];
					if (sideEffect != null) 
					{
						// Codes are added in array order and duplicates are kept, one per side
						// effect.
						inventoryItemCodes.Add (sideEffect.relatedCode);
					}
				}
			}
			return inventoryItemCodes;
		}

		public static int GetCurrencyQuantity(this Product obj, string currencyCode)
		{
			int quantity = 0;
			if(obj.sideEffects != null)
			{
				for (int i = 0; i < obj.sideEffects.Length; i++) 
				{
					Product.SideEffect sideEffect = obj.sideEffects [i];
					if (sideEffect != null) 
					{
						if (sideEffect.relatedCode == currencyCode) {
							// Matching entries are summed, so two side effects of 5 and 10 for one
							// code give 15.
							quantity += sideEffect.quantity;
						}
					}
				}
			}
			return quantity;
		}
	}
}
