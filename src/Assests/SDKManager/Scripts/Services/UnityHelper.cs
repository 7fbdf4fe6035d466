/*
 * Bridges native callbacks to game code through static events, so listeners subscribe without
 * holding the receiver object. Each receiver forwards its message string unchanged.
 */
using System;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services
{
    /// <summary>
    /// Lives on the GameObject "UnityHelper"; the native helper calls its receivers by name
    /// (SendMessage) and each one raises the static event of the same name without "On".
    /// </summary>
    public class UnityHelper : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so a subscriber stays referenced until it unsubscribes, even
        /// after this component is destroyed.
        /// </summary>
        public static event Action<string> AdIntertialAdReady;
        public static event Action<string> AdRewardedVideoAdReady;
        public static event Action<string> AdFinished;
        public static event Action<string> IntertialFinished;
        public static event Action<string> AdBannerClick;
        public static event Action<string> StoreCheckBillingPrice;
        public static event Action<string> StoreBillingPrice;
        public static event Action<string> StoreBilling;
        public static event Action<string> StoreRestore;

        /// <summary>
        /// The ?. invoke makes a message that arrives with no subscriber a no-op.
        /// </summary>
        public void OnAdIntertialAdReady(string msg) { AdIntertialAdReady?.Invoke(msg); }
        public void OnAdRewardedVideoAdReady(string msg) { AdRewardedVideoAdReady?.Invoke(msg); }
        public void OnAdFinished(string msg) { AdFinished?.Invoke(msg); }
        public void OnIntertialFinished(string msg) { IntertialFinished?.Invoke(msg); }
        public void OnAdBannerClick(string msg) { AdBannerClick?.Invoke(msg); }
        public void OnStoreCheckBillingPrice(string msg) { StoreCheckBillingPrice?.Invoke(msg); }
        public void OnStoreBillingPrice(string msg) { StoreBillingPrice?.Invoke(msg); }
        public void OnStoreBilling(string msg) { StoreBilling?.Invoke(msg); }
        public void OnStoreRestore(string msg) { StoreRestore?.Invoke(msg); }
    }
}
