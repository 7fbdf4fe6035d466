/*
 * Serializable server document giving a category's display name and code.
 */
using Newtonsoft.Json;
using System;

namespace LanneVik
{
	[Serializable]
	public class InventoryCategory : Evrario.ServerObjectDocument
	{
		public string name;
		public string code;
	}
}
