/*
 * Serializable server document describing an item group: name, description, code, image URL and
 * consumable flag.
 */
using Newtonsoft.Json;
using System;

namespace LanneVik
{
	[Serializable]
	public class InventoryGroup : Evrario.ServerObjectDocument
	{
		public string name;
		public string description;
		public bool consumable;
		public string code;
		public string imageURL;
	}
}
