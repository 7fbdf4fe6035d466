using System;

namespace Core.Events
{
    public static class MarketEvents
    {
        /// <summary>
        /// Raised once the product list is ready.
        /// </summary>
        public static event Action ProductsFetched;

        public static void SendProductsFetchedEvent()
        {
            if (ProductsFetched != null)
            {
                ProductsFetched.Invoke();
            }
        }
    }
}
