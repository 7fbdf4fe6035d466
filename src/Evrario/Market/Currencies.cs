namespace Evrario.Market
{
    /// <summary>
    /// Virtual currencies, can be added to this file for backend reference 
    /// </summary>
    public class Currencies
    {
        /// <summary>
        /// Currency code matched by string value, so it must stay exactly as written.
        /// </summary>
        public const string CURRENCY_COINS = "coin";
    }
}
