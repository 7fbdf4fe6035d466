/*
 * Serializable server document pairing a product code with a multiplier and a quantity.
 */
using System;
using Evrario;


namespace LanneVik
{
    [Serializable]
    public class PurchaseRule : ServerObjectDocument
    {
        public string productCode;
        public int multiplier;
        public int quantity;
    }
}
