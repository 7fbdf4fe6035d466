/*
 * Serializable server document with a notification title, message and time in milliseconds.
 */
using System;

namespace LanneVik
{
	[Serializable]
	public class PushNotificationInfo : Evrario.ServerObjectDocument
	{
		public long timeInMilliSeconds;
		public string title;
		public string message;
	}
}
