using System.Collections.Generic;
using Core.Utils;
using UnityEngine;
using LanneVik;
using Evrario.Utils;
using Core.Localisation;
using Newtonsoft.Json;

/// <summary>
///		Handles the retrieval of inventory data and creation of inventory 
///		item objects etc.
/// </summary>
namespace Evrario.Market
{
	/// <summary>
	/// Singleton holding inventory definitions from the theme scriptable, with ownership checks
	/// that combine cached balances, pending mutations and expected purchases.
	/// </summary>
	public class InventoryItemManager : MonoSingleton<InventoryItemManager>
	{
		private const int INVENTORY_REQUEST_CACHE_TIME = 1000 * 60 * 9; // 9 mins

		private List<InventoryItem> m_inventoryItems;
		/// <summary>
		/// Keyed by item code; holds the same objects as m_inventoryItems.
		/// </summary>
		private Dictionary<string, InventoryItem> m_inventoryItemsByCode;
		private Dictionary<string, InventoryGroup> m_inventoryGroups;
		private Dictionary<string, InventoryCategory> m_inventoryCategories;
		private List<ItemRarity> m_itemRarities;



		private InventoryItems m_inventoryItemControl;
		private ThemeInventoryScriptable m_themeInventoryScriptable;


		// there are some items which it is expected the player does not own
		// on this client but which they will own in the future.
		// ive added this to save us re-validating non-consumable purchases at startup
		private HashSet<string> m_clientNonConsumablePurchases = new HashSet<string>();

		protected override void Init() {
		}

        /// <summary>
        /// Must run before lookups; the collections stay null until it does.
        /// </summary>
        public void Initialise(ThemeInventoryScriptable themeInventoryScriptable) {
			m_themeInventoryScriptable = themeInventoryScriptable;

			ProcessOfflineItems();
		}

		private void ProcessOfflineItems() {

			// Copies the scriptable's arrays into new lists, so the asset's arrays are not
			// modified.
			List<InventoryItem> items = new List<InventoryItem>(m_themeInventoryScriptable.inventoryContainer.inventoryItems);
            List<InventoryGroup> groups = new List<InventoryGroup>(m_themeInventoryScriptable.inventoryContainer.inventoryGroups);
            List<InventoryCategory> categories = new List<InventoryCategory>(m_themeInventoryScriptable.inventoryContainer.inventoryCategories);
            List<ItemRarity> rarities = new List<ItemRarity>(m_themeInventoryScriptable.inventoryContainer.inventoryRarities);


            m_inventoryItems = new List<InventoryItem>();
			m_inventoryItemsByCode = new Dictionary<string, InventoryItem>();

			// Null entries are skipped; a duplicate or null item code makes Dictionary.Add throw,
			// aborting the load before the fetched event is sent.
			for (int i = 0; i < items.Count; ++i) {
				var i_item = items[i];
				if (i_item != null) {
					m_inventoryItems.Add(i_item);
					m_inventoryItemsByCode.Add(i_item.code, i_item);

				}
			}

			m_inventoryGroups = new Dictionary<string, InventoryGroup>();
			for (int i = 0; i < groups.Count; ++i) {
				var i_group = groups[i];
				if (i_group != null) {
					// Groups are keyed by objectID, categories below by code; duplicates throw
					// like the item map.
					m_inventoryGroups.Add(i_group.objectID, i_group);
				}
			}

			m_inventoryCategories = new Dictionary<string, InventoryCategory>();
			for (int i = 0; i < categories.Count; ++i) {
				var i_category = categories[i];
				if (i_category != null) {
					m_inventoryCategories.Add(i_category.code, i_category);
				}

			}

			m_itemRarities = rarities;

			// Raised last, once every map is populated.
			EvrarioEvents.SendInventoryItemsFetchedEvent();
		}

		/// <summary>
		/// Null is ignored, so an existing override cannot be cleared here.
		/// </summary>
		public void SetInventoryItemControlOverride(InventoryItems items) {
			if (items != null) {
				m_inventoryItemControl = items;
			}
		}

		public InventoryItems GetInventoryItemControl() {
			return m_inventoryItemControl;
		}

		private Inventory GetInventoryObjectFromCache() {
			return null;
		}

		/// <summary>
		/// checks to see if ANY of the items that the Product gives the player
		/// has any of the items
		/// </summary>
		/// <returns></returns>
		public bool HasPurchasedProduct(Product product) {
			// Returns true only when every code the product grants is owned; a null product or one
			// with no codes returns false.
			if (product != null) {
				List<string> codes = product.GetInventoryItemCodes() ;
				Inventory inv = GetInventoryObjectFromCache(); // we want to check the cache first

				if (codes != null && codes.Count > 0) {
					foreach (string code in codes) {
						if (inv != null) /// use the cahced data
						{
							if (inv.GetInventoryItemBalance(code) == 0) {
								// ok because we dont check for refunds in inventory cache data we need to check the mutation tree too as the it could still have records
								// that the item has been purchased but hasnt been sent to the server
								if (MutationHistoryManager.Instance.GetInventoryItemBalance(code) == 0 &&
									!m_clientNonConsumablePurchases.Contains(code)) {
									// if the player doesnt own the item, and doesnt have it in their mutations
									// and isnt expecting it in the future, they player doesnt own it
									return false;
								}
							}

						} else {
							// we want to check this even if the player HAS the item in their inventory as 
							// if the user has paid for a product without hitting the server the client wont 
							// send information to the server. (Checking ownership would produce a false negative)	
							if (MutationHistoryManager.Instance.GetInventoryItemBalance(code) == 0 &&
								!m_clientNonConsumablePurchases.Contains(code)) {
								return false;
							}
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Owned if the cached balance, the mutation history balance or the expected-purchase set
		/// says so; null returns false.
		/// </summary>
		public bool GetPlayerOwnsInventoryItem(InventoryItem invItem) {
			if (invItem != null) {
				Inventory inv = GetInventoryObjectFromCache();

				if (inv == null || inv.GetInventoryItemBalance(invItem.code) == 0) {
					// ok because we dont check for refunds in inventory cache data we need to check the mutation tree too as the it could still have records
					// that the item has been purchased but hasnt been sent to the server
					if (MutationHistoryManager.Instance.GetInventoryItemBalance(invItem.code) == 0 &&
						!m_clientNonConsumablePurchases.Contains(invItem.code)) {
						// if the player doesnt own the item, and doesnt have it in their mutations
						// and isnt expecting it in the future, they player doesnt own it
						return false;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Get all inventory items by category
		/// </summary>
		/// <param name="categoryCode"></param>
		/// <returns></returns>
		public List<InventoryItem> GetInventoryItemsByCategory(string categoryCode) {
			// Always returns a new list, empty when nothing is loaded or the code is unknown;
			// categoryCode must not be null, since ContainsKey throws on null.
			List<InventoryItem> items = new List<InventoryItem>();

			if (m_inventoryItems != null &&
				m_inventoryCategories.ContainsKey(categoryCode)) {
				InventoryCategory category = m_inventoryCategories[categoryCode];
				foreach (InventoryItem invItem in m_inventoryItems) {
					// Items link to categories by objectID, not by code.
					if (invItem.categoryID == category.objectID) {
						items.Add(invItem);
					}
				}
			}

			return items;
		}

        /// <summary>
        /// Get all inventory items by rarity
        /// </summary>
        /// <param name="rarity"></param>
        /// <returns></returns>
        public List<InventoryItem> GetInventoryItemsByRarity(string rarity)
        {
            List<InventoryItem> items = new List<InventoryItem>();

            if (m_inventoryItems != null)
            {
                ItemRarity itemRarity = null;
                // No break, so if several rarities share the code the last one wins.
                foreach (ItemRarity Rarity in m_itemRarities)
                {
                    if (Rarity.code == rarity)
                    {
                        itemRarity = Rarity;
                    }
                }

                if (itemRarity == null)
                {
                    return items;
                }
                
                foreach (InventoryItem invItem in m_inventoryItems)
                {
                    if (invItem.itemRarityID == itemRarity.objectID)
                    {
                        items.Add(invItem);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// returns the code of the category matching the ID
        /// </summary>
        /// <param name="categoryID"></param>
        /// <returns></returns>
        public string GetCategoryCode(string categoryID) {
			// Returns empty when no category has the ID; with duplicate IDs the last match wins.
			string categoryCode = string.Empty;

			foreach (var i_kvp in m_inventoryCategories) {
				InventoryCategory category = i_kvp.Value;
				if (category.objectID == categoryID) {
					categoryCode = category.code;
				}
			}

			return categoryCode;
		}

		/// <summary>
		/// First item with the clientID wins; null when none match or nothing is loaded.
		/// </summary>
		public InventoryItem GetInventoryItemWithClientID(string clientID) {
			if (m_inventoryItems != null) {
				foreach (InventoryItem invItem in m_inventoryItems) {
					if (invItem.clientID == clientID) {
						return invItem;
					}
				}
			}

			return null;
		}

		public int GetPlayerInventoryQuantityOfInventoryItem(InventoryItem invItem) {
			// Cached balance plus the mutation history's figure for the code, e.g. cached 3 plus
			// -1 gives 2; invItem must not be null.
			int quantity = 0;
			Inventory inv = GetInventoryObjectFromCache();
			if (inv != null &&
				inv.balances.ContainsKey(invItem.code)) {
				quantity = inv.balances[invItem.code];
			}

			// Add mutations
			quantity += MutationHistoryManager.Instance.GetInventoryMutation(invItem.code);

			return quantity;
		}

		public Product GetProductFromInventoryItem(InventoryItem invItem, bool showInShop) {
			// Returns the product of the first rule that exists and whose showInShop equals the
			// flag, otherwise null.
			foreach (PurchaseRule rule in invItem.purchaseRules) {
				Product product = ProductManager.Instance.GetProductFromProductCode(rule.productCode);
				if (product != null &&
					product.showInShop == showInShop) {
					return product;
				}
			}

			return null;
		}

		/// <summary>
		/// Null when the code is unknown or before Initialise; code must not be null.
		/// </summary>
		public InventoryItem GetInventoryItem(string code) {
			if (null != m_inventoryItemsByCode &&
				m_inventoryItemsByCode.ContainsKey(code)) {
				return m_inventoryItemsByCode[code];
			}

			return null;
		}

		/// <summary>
		/// Returns the rarity of the first item with the clientID whose rarity resolves; null
		/// otherwise.
		/// </summary>
		public ItemRarity GetInventoryItemRarietyWithClientID(string clientID) {
			if (m_inventoryItems != null) {
				foreach (InventoryItem invItem in m_inventoryItems) {
					if (invItem.clientID == clientID) {
						foreach (ItemRarity irarity in m_itemRarities) {
							if (invItem.itemRarityID == irarity.objectID) {
								return irarity;
							}
						}
					}
				}
			}

			return null;
		}


		public ItemRarity GetInventoryItemRarietyWithID(string id) {
			if (m_itemRarities != null) {
				foreach (ItemRarity irarity in m_itemRarities) {
					if (irarity.objectID == id) {
						return irarity;
					}
				}
			}

			return null;
		}


		/// <summary>
		/// Scans the map instead of indexing it, so a null groupID returns null rather than
		/// throwing.
		/// </summary>
		public InventoryGroup GetInventoryItemGroupWithGroupID(string groupID) {
			foreach (var i_kvp in m_inventoryGroups) {
				if (groupID == i_kvp.Key) {
					return i_kvp.Value;
				}
			}

			return null;
		}

		public List<InventoryItem> GetInventoryItems() {
			return m_inventoryItems;
		}

		/// <summary>
		/// Each non-null side effect becomes an inventory mutation of its quantity; product must
		/// not be null.
		/// </summary>
		public void PurchaseInventoryItemsFromProduct(Product product) {
			if (product.sideEffects != null) {
				for (int i = 0; i < product.sideEffects.Length; ++i) {
					var i_sideEffect = product.sideEffects[i];
					if (i_sideEffect != null) {
						MutationHistoryManager.Instance.DoInventoryTransaction(i_sideEffect.relatedCode, i_sideEffect.quantity);
					}
				}
			}
		}


		//Refunds the product side effects for the given product
		public void RemoveProductSideEffectsFromPlayerInventory(Product product)
		{
			// Only non-consumable products are undone, and only codes already in the mutation tree
			// are removed.
			if (product != null)
			{
				Debug.Log("RemoveProductSideEffectsFromPlayerInventory: " + product.code);
				// Compare consumable as there is no need to do this if the product was consumable.
				if ((product.sideEffects != null) && (!product.consumable))
				{
					for (int j = 0; j < product.sideEffects.Length; ++j)
					{
						 
						Product.SideEffect sideEffect = product.sideEffects[j];

						if (sideEffect != null &&
							MutationHistoryManager.Instance.m_inventoryMutationTree.ContainsKey(sideEffect.relatedCode))
						{
							MutationHistoryManager.Instance.DelectProduct(sideEffect.relatedCode);
						}
					}
				}
			}
		}
	}
}
