/*
 * Serializable server document holding a player ID and item balances keyed by code.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LanneVik
{
	[Serializable]
	public class Inventory : Evrario.ServerObjectDocument
	{
		public string playerID;
		public Dictionary<string, int> balances;

		public int GetInventoryItemBalance(string code)
		{
			int balance;
			// A null dictionary or an absent code both yield 0, so callers never hit a missing-key
			// exception.
			return balances != null && balances.TryGetValue(code, out balance) ? balance : 0;
		}
	}
}
