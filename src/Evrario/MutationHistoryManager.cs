using System.Collections.Generic;
using Core.Events;
using Core.Utils;
using Newtonsoft.Json;

namespace Evrario
{
	/// <summary>
	/// Keeps the player's currency and inventory changes (the only record of them), saved under MUTATION_HISTORY.
	/// </summary>
	public class MutationHistoryManager : MonoSingleton<MutationHistoryManager>
	{
		private const string SAVE_KEY = "MUTATION_HISTORY";

		/// <summary>
		/// The saved state: net change per currency and per inventory item code.
		/// </summary>
		private class State
		{
			public Dictionary<string, int> bank = new Dictionary<string, int>();
			public Dictionary<string, int> inventory = new Dictionary<string, int>();
		}

		private Dictionary<string, int> m_bankMutationTree = new Dictionary<string, int>();
		public Dictionary<string, int> m_inventoryMutationTree = new Dictionary<string, int>();

		protected override void Init()
		{
			State state = JsonConvert.DeserializeObject<State>(SaveDataManager.GetString(SAVE_KEY, "")) ?? new State();
			m_bankMutationTree = state.bank ?? new Dictionary<string, int>();
			m_inventoryMutationTree = state.inventory ?? new Dictionary<string, int>();
		}

		#region Bank
		/// <summary>
		/// Adds amount (negative to spend) to the currency and sends CurrencyUpdated with the new total.
		/// </summary>
		public void DoBankTransaction(string currency, int amount, string reason)
		{
			int balance = GetBankMutation(currency) + amount;
			m_bankMutationTree[currency] = balance;
			Save();
			CurrencyEvents.SendCurrencyUpdatedEvent(balance);
		}

		/// <summary>
		/// The net change of the currency, 0 when none (may be negative).
		/// </summary>
		public int GetBankMutation(string currency)
		{
			int value;
			return currency != null && m_bankMutationTree.TryGetValue(currency, out value) ? value : 0;
		}
		#endregion

		#region Inventory
		public void DoInventoryTransaction(string code, int quantity)
		{
			m_inventoryMutationTree[code] = GetInventoryMutation(code) + quantity;
			Save();
		}

		public int GetInventoryMutation(string code)
		{
			int value;
			return code != null && m_inventoryMutationTree.TryGetValue(code, out value) ? value : 0;
		}

		/// <summary>
		/// What the player holds of the item: its mutations, as there is no server inventory.
		/// </summary>
		public int GetInventoryItemBalance(string code)
		{
			return GetInventoryMutation(code);
		}

		/// <summary>
		/// The refund: drops every mutation of the item.
		/// </summary>
		public void DelectProduct(string code)
		{
			m_inventoryMutationTree.Remove(code);
			Save();
		}
		#endregion

		private void Save()
		{
			State state = new State { bank = m_bankMutationTree, inventory = m_inventoryMutationTree };
			SaveDataManager.SetString(SAVE_KEY, JsonConvert.SerializeObject(state)); // writes with Save(false)
		}
	}
}
