using Core.Utils;

/// <summary>
/// Shown when no video ad is ready.
/// </summary>
public class PopUpNoConnection : PopupBase
{
    public void OnClosePressed()
    {
        Close();
    }
}
