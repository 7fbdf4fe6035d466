/*
 * Derives currency balances from the net bank mutation that MutationHistoryManager reports for
 * each currency code, and keeps no balance of its own. Affordability compares that unclamped net
 * with the product's cost.
 */
using Core.Utils;
using Evrario;

using LanneVik;
using UnityEngine;

namespace Evrario.Market
{
    /// <summary>
    /// For tracking consumable currency
    /// </summary>
    public class BankManager : MonoSingleton<BankManager>
    {
        protected override void Init() { }
        protected override void Awake()
        {
            base.Awake();
        }

        public bool CanAffordProduct(Product product)
        {
            string costCurrency = product.GetCostCurrency();
            int price = product.GetCost();

            int currentBalance = MutationHistoryManager.Instance.GetBankMutation(costCurrency);

            // Uses the unclamped net, so a net of -5 fails even a price of 0, although
            // GetCurrencyBalance would report 0.
            if (0 + currentBalance >= price)
                return true;

            return false;
        }

        public int GetCurrencyBalance(string currencyCode)
        {
            int currentBalance = 0;

            currentBalance += MutationHistoryManager.Instance.GetBankMutation(currencyCode);
            currentBalance = Mathf.Max(0, currentBalance);
            return currentBalance;
        }
    }
}
