using System;

namespace LanneVik
{
	/// <summary>
	/// Field names act as the JSON keys, so renaming one stops that value from loading.
	/// </summary>
	[Serializable]
	public class GameSettings : Evrario.ServerObjectDocument
	{
		public XPSystemSettings xpSystemSettings;
		public PushNotificationInfo[] pushNotifications;

		[Serializable]
		public class XPSystemSettings
		{
			/// <summary>
			/// XP given per result point.
			/// </summary>
			public float xpModifier;
			/// <summary>
			/// levelXP[i] is the XP needed to leave level i + 1; past the end the last value repeats.
			/// </summary>
			public int[] levelXP;
		}
	}
}
