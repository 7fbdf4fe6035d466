/*
 * Serializable server document that maps string codes to integer balances.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LanneVik
{
	[Serializable]
	public class Bank : Evrario.ServerObjectDocument
	{
		public Dictionary<string, int> balances;
	}
}
