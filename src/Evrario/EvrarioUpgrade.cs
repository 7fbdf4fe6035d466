using System;
using UnityEngine;
namespace Evrario
{
	/// <summary>
	/// Backend upgrade document; ID, type and timestamps come from ServerObjectDocument.
	/// </summary>
	[Serializable]
	public class EvrarioUpgrade : ServerObjectDocument
	{
		public string name;
		public string clientID;
		public int order;
		public bool upgradeIndefinately;

		/// <summary>
		/// Defines an upgrades level
		/// </summary>
		[Serializable]
		public class UpgradeLevel
		{
			public long cost;

			/// <summary>
			/// Kangas version of Unity's JSONUtility params types
			/// </summary>
			[Serializable]
			public class Parameters
			{
			}
		}
	}
}
