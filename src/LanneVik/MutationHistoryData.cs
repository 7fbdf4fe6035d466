/*
 * Serializable server document storing only a current mutation index.
 */
using Newtonsoft.Json;
using System;

namespace LanneVik
{
	[Serializable]
	public class MutationHistoryData : Evrario.ServerObjectDocument
	{
		public int currentMutationIndex;
	}
}
