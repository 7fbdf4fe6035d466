using Core.Utils;
using DrawItServerObject;
using Evrario;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's settings manager: reads Resources "Data/GameSettings" as DrawItGameSettings.
/// </summary>
public class DrawItGameSettingsManager : GameSettingsManager
{
    private const string TUTORIAL_TIME = "TUTORIAL_TIME";

    /// <summary>
    /// new hides the base Instance, so callers get this subclass from the shared GameSettingsManager singleton.
    /// </summary>
    public static new DrawItGameSettingsManager Instance { get { return MonoSingleton<GameSettingsManager>.GetTypedInstance<DrawItGameSettingsManager>(); } }

    protected override void Init()
    {
        base.Init();
        SetScriptable();
    }

    public new DrawItGameSettings GetGameSettings()
    {
        return m_gameSettings as DrawItGameSettings;
    }

    protected override void SetScriptable()
    {
        TextAsset data = Resources.Load<TextAsset>("Data/GameSettings");
        m_gameSettings = JsonConvert.DeserializeObject<DrawItGameSettings>(data.text);
    }

    /// <summary>
    /// Saves when the tutorial ended, in milliseconds since startup.
    /// </summary>
    public void SetTutorialTime(long time)
    {
        SaveDataManager.SetString(TUTORIAL_TIME, time.ToString());
    }
}
