/*
 * Keeps one persistent store component that sends purchase, restore, price and HuaWei pay requests
 * through UnityHelperFunc and handles UnityHelper store events whose replies arrive as delimited
 * strings. A price-check event empties the cached id-to-price map and then requests prices. The
 * price event refills the map from '|'-separated "id,price" pairs. Billing and restore replies are
 * split on '|' into a result and a description.
 */
using System;
using System.Collections.Generic;
using Assests.SDKManager.Scripts.GameConfig;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.Store
{
    public class StoreManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it is null until this component has awoken.
        /// </summary>
        public static StoreManager Instance;
        /// <summary>
        /// Maps product id to price text and is filled only by StoreBillingPrice.
        /// </summary>
        private Dictionary<string, string> StoreBillingDic;

        private void Awake()
        {
            Instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
            StoreBillingDic = new Dictionary<string, string>();
        }
        /// <summary>
        /// Handlers stay subscribed only while the component is enabled, and OnDisable removes the
        /// same four.
        /// </summary>
        private void OnEnable()
        {
            UnityHelper.StoreCheckBillingPrice += StoreCheckBillingPrice;
            UnityHelper.StoreBillingPrice += StoreBillingPrice;
            UnityHelper.StoreBilling += StoreBilling;
            UnityHelper.StoreRestore += StoreRestore;
        }

        private void OnDisable()
        {
            UnityHelper.StoreCheckBillingPrice -= StoreCheckBillingPrice;
            UnityHelper.StoreBillingPrice -= StoreBillingPrice;
            UnityHelper.StoreBilling -= StoreBilling;
            UnityHelper.StoreRestore -= StoreRestore;
        }

        public void CheckHuaWeiPay()
        {
            UnityHelperFunc.Unity_CheckHuaWeiPay();
        }
        public void Billing(string storeId)
        {
            UnityHelperFunc.Unity_Billing(storeId);
        }
        public void Restore()
        {
            UnityHelperFunc.Unity_Restore();
        }
        private void StoreCheckBillingPrice(string strParam)
        {
            // Emptying the map first lets the upcoming price reply add its ids without meeting
            // entries left from an earlier reply.
            StoreBillingDic.Clear();
            UnityHelperFunc.Unity_BillingPrice();
        }

        /// <summary>
        /// 获取商品信息ID，用来获取商品价格
        /// </summary>
        private void StoreBillingPrice(string strParam)
        {
            // For example, "a,1.99|b,4.99" yields the entries a→1.99 and b→4.99.
            string[] datastring = strParam.Split('|');

            if (datastring.Length > 0)
            {
                for (int x = 0; x < datastring.Length; x++)
                {
                    string[] price = datastring[x].Split(',');
                    Logger.LogError("获取出来的值 ：" + price[0] + "==" + price[1]);
                    // Dictionary.Add throws if the id is already a key.
                    StoreBillingDic.Add(price[0], price[1]);
                }
            }
        }

        /// <summary>
        /// 获取订阅IDT,传值用来订阅商品
        /// </summary>
        private void StoreBilling(string strParam)
        {
            string[] receivemessages = strParam.Split('|');
            string result = receivemessages[0];
            string desc = receivemessages[1];
        }
        /// <summary>
        /// 获取恢复购买，传值处理
        /// </summary>
        private void StoreRestore(string strParam)
        {
            string[] receivemessages = strParam.Split('|');
            string result = receivemessages[0];
            string desc = receivemessages[1];
            // The description is split on commas only when the result equals
            // GameGlobalConfig.isSucc.
            if (result.Equals(GameGlobalConfig.isSucc))
            {
                string[] storelist = desc.Split(',');
            }
        }
    }
}
