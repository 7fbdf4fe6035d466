/*
 * Loads shop products and product categories from a ProductsScriptable and serves lookups and
 * soft-currency purchases over them. Initialise must run first: it fills m_evrarioProducts and the
 * category dictionary that GetAllShopProducts and the code lookups read. A purchase passes through
 * BuySoftCurrencyProductInternal, which checks affordability with BankManager, grants item side
 * effects through InventoryItemManager, debits the bank through MutationHistoryManager, and ends
 * in FinishedPurchaseRoutine, which clears m_purchaseInProgress and reports the result to the
 * stored callback. Store receipts are applied separately in ApplyStoreReceipt by matching the
 * store product identifier.
 */
using System;
using System.Collections.Generic;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.GameData;
using Core.Localisation;
using Core.Utils;
using Evrario.Market;
using LanneVik;
using UnityEngine;

namespace Evrario.Market
{
	/// <summary>
	/// Handles the retrieval of product data and creation of product objects etc.
	/// </summary>
	public class ProductManager : MonoSingleton<ProductManager>
	{
		
		
		public static bool hasPurchasedSubscription = false;

		private Action<Product, PurchaseResult> m_finishedCallback;

		/// <summary>
		/// No method in this class adds to this list, so GetStoreVerifiedProduct finds nothing in
		/// it, while m_evrarioProducts is filled from the scriptable.
		/// </summary>
		private List<Product> m_storeVerifiedProducts = new List<Product>();
		private List<Product> m_evrarioProducts = new List<Product>();
		private Dictionary<string, ProductCategory> m_productCategories = new Dictionary<string, ProductCategory>();

		private bool m_evrarioProductsReady = false;

		private const int PRODUCTS_REQUEST_CACHE_TIME = 1000 * 60 * 9; // 9 mins

		[HideInInspector]
		public string VipTime;

		/// <summary>
		/// Non-null while a soft-currency purchase runs; BuyProduct and BuySoftCurrencyProduct
		/// start nothing while it is set, and FinishedPurchaseRoutine resets it to null.
		/// </summary>
		private Product m_purchaseInProgress;


		public string price1;
		public string price2;


		public enum PurchaseResult
		{
			NONE,
			SUCCESS,
			SUCCESS_APP_STORE,
			CANNOT_AFFORD,
			ERROR

		}
		private ProductsScriptable m_productsScriptable;

		protected override void Init() {
		}

		public void Initialise(ProductsScriptable productsScriptable)
		{
			m_productsScriptable = productsScriptable;

			ProcessOffline();
		}

		void ProcessOffline()
		{
			// Replaces any earlier product list with a copy of the scriptable's array, so later
			// changes to the list do not touch the array.
			m_evrarioProducts = new List<Product>(m_productsScriptable.productsContainer.products);

			m_productCategories.Clear();
			for (int i = 0; i < m_productsScriptable.productsContainer.productCategories.Length; i++)
			{
				var category = m_productsScriptable.productsContainer.productCategories[i];

				if (category == null)
					continue;
				// Keyed by objectID because products refer to their category by ID; a repeated
				// objectID makes Dictionary.Add throw and stops the loop, while null entries are
				// skipped.
				m_productCategories.Add(category.objectID, category);
			}
		}
		private bool noAdsPurchased = false;
        
		/// <summary>
		/// Gets if there are any products available - does not check store verified
		/// </summary>
		/// <returns></returns>
		public bool HasProducts() {
			// The list starts empty, so this is false before Initialise runs.
			return m_evrarioProducts.Count > 0;
		}

		public bool HasPurchasedSubscription()
		{
			// Returns false whatever the static hasPurchasedSubscription flag holds.
			return false;
		}
		


		/// <summary>
		/// for showing in shop
		/// </summary>
		/// <param name="includeInactive"></param>
		/// <returns></returns>
		public List<Product> GetAllShopProducts(bool includeInactive = true) {
			List<Product> products = new List<Product>();

			foreach (Product p in m_evrarioProducts) {
				if (p.showInShop) {
					if (includeInactive) {
						products.Add(p);
					} else {
						if (p.active) {
							products.Add(p);
						}
					}
				}
			}

			return products;
		}

		/// <summary>
		/// for showing in shop for a specific category
		/// </summary>
		/// <param name="includeInactive"></param>
		/// <param name="category"></param>
		/// <returns></returns>
		public List<Product> GetAllShopProducts(string category, bool includeInactive = true) {
			List<Product> products = new List<Product>();

			foreach (Product p in m_evrarioProducts) {
				if (p.showInShop) {
					// p.category holds a category objectID, turned here into its code for the
					// comparison; a product whose category ID was not loaded makes the indexer
					// throw KeyNotFoundException.
					if (m_productCategories[p.category].code == category) {
						if (includeInactive) {
							products.Add(p);
						} else {
							if (p.active) {
								products.Add(p);
							}
						}
					}
				}
			}

			return products;
		}
		public Product GetProductWithClientID(string clientID) {
			foreach (Product p in m_evrarioProducts) {
				if (p.clientID == clientID) {
					return p;
				}
			}

			return null;
		}

		// gets the product from the database'
		private Product GetEvrarioProduct(string productCode) {
			Product product = null;

			if (null != m_evrarioProducts) {
				// List.Find returns the first product with a matching code, or null when none
				// matches.
				product = m_evrarioProducts.Find(item => item.code == productCode);
			}

			return product;
		}


		public Product GetProductFromProductCode(string productCode) {
			return GetEvrarioProduct(productCode);
		}


		/// <summary>
		/// get the product crom the list that is verified by the store
		/// </summary>
		/// <param name="productCode"></param>
		/// <returns></returns>
		public Product GetStoreVerifiedProduct(string productCode) {
			Product product = null;

			if (null != m_storeVerifiedProducts) {
				product = m_storeVerifiedProducts.Find(item => item.code == productCode);
			}

			return product;
		}

		// buys a product with a currency like coins
		private void BuySoftCurrencyProductInternal(Product product) {
			// Example: a product costing 50 with one side effect of quantity 1 first grants that
			// item, then records a bank transaction of -50 in its cost currency. The product is
			// stored in m_purchaseInProgress beforehand so FinishedPurchaseRoutine can pass it to
			// the callback; when the player cannot afford it, the callback receives a null product
			// with CANNOT_AFFORD.
			if (BankManager.Instance.CanAffordProduct(product)) {
				m_purchaseInProgress = product;


				InventoryItemManager.Instance.PurchaseInventoryItemsFromProduct(m_purchaseInProgress);
				MutationHistoryManager.Instance.DoBankTransaction(product.GetCostCurrency(), -product.GetCost(), "none");
				FinishedPurchaseRoutine(PurchaseResult.SUCCESS);
			} else {
				FinishedPurchaseRoutine(PurchaseResult.CANNOT_AFFORD);
			}
		}

		/// <summary>
		/// buys a product which was retrieved from the inventory manager
		/// </summary>
		/// <param name="productID"></param>
		/// <param name="finishedCallback"></param>
		public void BuyProduct(Product product, Action<Product, PurchaseResult> finishedCallback) {
			if (null != product) {
				m_finishedCallback = finishedCallback;

				if (null == m_purchaseInProgress) {
					// Only products that need no store receipt are bought here; for any other
					// product this method does nothing further.
					if (!product.requiresStoreReceipt) {
						// buy directly
						BuySoftCurrencyProductInternal(product);
					}
				}
			}
		}

		public void BuySoftCurrencyProduct(Product product, Action<Product, PurchaseResult> finishedCallback) {
			if (null != product) {
				m_finishedCallback = finishedCallback;

				if (null == m_purchaseInProgress) {
					BuySoftCurrencyProductInternal(product);
				}
			}
		}

		/// <summary>
		/// buys a product which hasnt been retrieved from the inventory manager
		/// </summary>
		/// <param name="productID"></param>
		/// <param name="finishedCallback"></param>
		public void BuyProduct(string productID, Action<Product, PurchaseResult> finishedCallback) {
			// Resolves the code through the loaded product list; an unknown code gives null, which
			// BuyProduct ignores.
			Product product = GetEvrarioProduct(productID); // get the product data from backend
			BuyProduct(product, finishedCallback);
		}

		
		/// <summary>
		/// gets the product object without validating it with the store
		/// </summary>
		/// <param name="productID"></param>
		/// <returns></returns>
		public Product GetProduct(string productID) {
			Product product = GetEvrarioProduct(productID);
			return product;
		}

		private void FinishedPurchaseRoutine(PurchaseResult result = PurchaseResult.NONE) {
			// The product is read before clearing so the callback can start a new purchase and
			// still receive this one; the callback is dropped after one call, and a NONE result
			// leaves it in place without calling it.
			Product product = m_purchaseInProgress; // save the reference incase its set in the callback
			m_purchaseInProgress = null;

			if (null != m_finishedCallback &&
				result != PurchaseResult.NONE) {
				m_finishedCallback(product, result);
				m_finishedCallback = null;

			}
		}





        #region Unity OnEnable
        protected override void Awake() {
			base.Awake();
		}
		#endregion
		private void SetPrice(string pr1, string pr2) {
			if (pr1 != null)
			{
				price1 = pr1;
			}
			else
			{
				// A null price falls back to the localised text for this key; an empty string is
				// kept as given.
				price1 = TextManager.Get("SubscriptionPopup.price1");
			}
			if (pr2 != null)
			{
				price2 = pr2;
			}
			else
			{
				price2 = TextManager.Get("SubscriptionPopup.price2");
			}

		}

		#region update

		public void Update()
		{
           
        }
		#endregion

		public void NoadsFailead()
		{
			
		}
		public void NoadsFinished()
		{
			Debug.LogError("³É¹¦¹ºÂò£¡");
			
			AdManager.Instance.CloseBannerAd();
        }
		public void ApplyStoreReceipt(UnityEngine.Purchasing.Product p)
		{
			// For these two identifiers the grant happens only when the store product has a
			// receipt: the side effects of the product with client ID UnicornCharacter are added,
			// the theme utilities are notified, and the current unbiased time is kept as text in
			// VipTime and saved under the same key.
			if (p.definition.id == "com.alvara.drawit_vip" || p.definition.id == "com.alvara.drawit_monthly")
			{
				if (p.hasReceipt==true)
				{
					var product = ProductManager.Instance.GetProductWithClientID("UnicornCharacter");
					
					AdManager.Instance.CloseBannerAd();

                    
                    InventoryItemManager.Instance.PurchaseInventoryItemsFromProduct(product);
					DrawItThemeUtils.Instance.HandleProductsFetched();
					ProductManager.Instance.VipTime = UnbiasedTime.Instance.Now().ToString();
					SaveDataManager.SetString("VipTime", ProductManager.Instance.VipTime);
				}
				
			}
			else if (p.definition.id == "com.alvara.drawit_remove_ads")
			{
				// The remove-ads identifier needs no receipt check here; it sets the no-ads flag
				// and closes the banner.
				GameDataManager.GameNotAds = true;
				
				AdManager.Instance.CloseBannerAd();
			}
		}


		public void UnLockUnicornCharacter() 
		{
			// Grants the same product as the receipt path, but with no receipt check and no
			// VipTime update, and notifies the theme utilities through their redeem-code handler.
			var product = ProductManager.Instance.GetProductWithClientID("UnicornCharacter");
			InventoryItemManager.Instance.PurchaseInventoryItemsFromProduct(product);

			DrawItThemeUtils.Instance.RedeemCodeHandleProductsFetched();
		}
	}
}
