/*
 * Serializable server document listing level IDs in their stored order.
 */
using System;

namespace LanneVik
{
	[Serializable]
	public class LevelOrder : Evrario.ServerObjectDocument
	{
		public string[] orderedLevelIDs;
	}
}
