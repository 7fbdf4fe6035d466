using Core.Utils;
using Assests.SDKManager.Scripts.Services.Store;

/// <summary>
/// Offers the VIP subscription; a buy goes to the store.
/// </summary>
public class PopUpSubscription : PopupBase
{
    public void OnBuyPressed(string productId)
    {
        StoreManager.Instance.Billing(productId);
    }

    public void OnClosePressed()
    {
        Close();
    }
}
