using System;
namespace LanneVik
{
	/// <summary>
	/// Represents a product category - stored in database, for example coins, reques etc.
	/// </summary>
	[Serializable]
	public class ProductCategory : Evrario.ServerObjectDocument
	{
		public string name;
		/// <summary>
		/// Shop filtering compares this code; products reference categories by objectID.
		/// </summary>
		public string code; // categories are derived from this
	}
}
