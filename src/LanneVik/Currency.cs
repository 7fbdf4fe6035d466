/*
 * Serializable server document describing a currency: display names, code, image URL, purchase
 * rules and registration gift.
 */
using System;

namespace LanneVik
{
	[Serializable]
	public class Currency : Evrario.ServerObjectDocument
	{
		public PurchaseRule[] purchaseRules;
		public string name;
		public string plural;
		public string code;
		public int giftedAtRegistration;
		public string imageUrl;
	}
}
