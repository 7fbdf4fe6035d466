/*
 * Singleton that holds the game settings and reports whether they exist; the two getters only read
 * m_gameSettings and m_hasSettings, which start as null and false, and no method in this class
 * assigns them.
 */
using Core.Utils;
using LanneVik;
using UnityEngine;

namespace Evrario
{
	/// <summary>
	/// Responsible for getting and setting game data / settings
	/// </summary>
	public class GameSettingsManager : MonoSingleton<GameSettingsManager>
	{
		private const int GAME_SETTINGS_REQUEST_CACHE_TIME = 1000 * 60 * 9; // 9 mins
		private const int GAME_SETTINGS_REQUEST_DELAY = 1000 * 60 * 10; // 10 mins
		protected GameSettings m_gameSettings;

		private long m_lastGameSettingsRequestTime;

		private bool m_requestSent = false;

		private bool m_hasSettings = false;

		protected override void Init()
		{

		}

		public bool HasSettings() {
			return m_hasSettings;
		}

		public GameSettings GetGameSettings() {
			return m_gameSettings;
		}

		virtual protected void SetScriptable() {
		}
	}
}
