using Core.Utils;

/// <summary>
/// Shown by the clear button before its interstitial.
/// </summary>
public class PopupClearInterstitial : PopupBase
{
    public void OnClosePressed()
    {
        Close();
    }
}
