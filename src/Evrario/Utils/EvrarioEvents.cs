/*
 * Static events let any code subscribe to notifications for game settings updated, inventory items
 * fetched, bank fetched and the server receiving a country code, each raised through its matching
 * Send method. Each Send method checks for subscribers first, so raising an event with no handlers
 * does nothing instead of throwing. Because the events are static, handlers stay attached until
 * removed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Core.Debugging;

namespace Evrario.Utils
{
	public class EvrarioEvents
	{
//Basic events - add delegates to them to be notified about the event occuring.
		public delegate void BasicEvent();
		#region GameSettings
		public static event BasicEvent GameSettingsUpdated;
		public static void SendGameSettingsUpdatedEvent()
		{
			if (GameSettingsUpdated != null)
			{
				GameSettingsUpdated.Invoke();
			}
		}
		#endregion
		#region Inventory events
		public static event BasicEvent InventoryItemsFetched;
		public static void SendInventoryItemsFetchedEvent()
		{
			if (InventoryItemsFetched != null)
			{
				// The log line is written only when at least one handler is attached; with none,
				// sending is silent.
				Debugger.Log("Event InventoryItemsFetched sent");
				InventoryItemsFetched.Invoke();
			}
		}
		#endregion
		#region Bank Events
		public static event BasicEvent BankFetched;
		public static void SendBankFetchedEvent()
		{
			if(BankFetched != null)
			{
				Debugger.Log("Event BankFetched sent");
				BankFetched.Invoke();
			}
		}
		#endregion

		#region GEO
		public static event BasicEvent ServerRecievedCountryCode;
		public static void SendServerRecievedCountryCodeEvent()
		{
            if (ServerRecievedCountryCode != null)
            {
                Debugger.Log("Event ServerRecievedCountryCode sent");
                ServerRecievedCountryCode.Invoke();
            }
        }
        #endregion
    }
}
