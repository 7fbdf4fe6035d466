using Core.Events;
using Core.Utils;

namespace Core.XP
{
    /// <summary>
    /// The player's level (save key "level", from 1) and XP within it (save key "xp"). The XP
    /// needed to leave a level comes from the settings' levelXP table.
    /// </summary>
    public class XPManager : MonoSingleton<XPManager>
    {
        private const string LEVEL_KEY = "level";
        private const string XP_KEY = "xp";

        protected override void Init()
        {
        }

        public int GetLevel()
        {
            return SaveDataManager.GetInt(LEVEL_KEY, 1);
        }

        public int GetXP()
        {
            return SaveDataManager.GetInt(XP_KEY, 0);
        }

        /// <summary>
        /// XP needed to leave level (the current level when 0 or less): levelXP[level - 1], the
        /// last value repeating past the end.
        /// </summary>
        public int GetNextLevelXPForLevel(int level = 0)
        {
            int[] levelXP = DrawItGameSettingsManager.Instance.GetGameSettings().xpSystemSettings.levelXP;
            if (level <= 0)
            {
                level = GetLevel();
            }
            return levelXP[UnityEngine.Mathf.Clamp(level - 1, 0, levelXP.Length - 1)];
        }

        /// <summary>
        /// Adds xp, leaving as many levels as it fills, saves and sends XPUpdated(xp).
        /// </summary>
        public void GiveXP(int xp)
        {
            int level = GetLevel();
            int total = GetXP() + xp;
            int needed = GetNextLevelXPForLevel(level);
            while (needed > 0 && total >= needed)
            {
                total -= needed;
                level++;
                needed = GetNextLevelXPForLevel(level);
            }
            SaveDataManager.SetInt(LEVEL_KEY, level);
            SaveDataManager.SetInt(XP_KEY, total);
            XPSystemEvents.SendXPUpdatedEvent(xp);
        }
    }
}
