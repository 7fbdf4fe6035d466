using System;

namespace Core.Events
{
    public static class CurrencyEvents
    {
        /// <summary>
        /// Raised with the new balance of the currency that changed.
        /// </summary>
        public static event Action<int> CurrencyUpdated;

        public static void SendCurrencyUpdatedEvent(int balance)
        {
            if (CurrencyUpdated != null)
            {
                CurrencyUpdated.Invoke(balance);
            }
        }
    }
}
