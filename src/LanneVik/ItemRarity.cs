/*
 * Serializable server document for a rarity tier with name, code, numeric weight and payback
 * amount.
 */
using Newtonsoft.Json;
using System;

namespace LanneVik
{
	[Serializable]
	public class ItemRarity : Evrario.ServerObjectDocument
	{
		public string name;
		public string description;
		public string code;
		public float weight;
		public int payback;
	}
}
