/*
 * Schedules a delayed push message through PushService. Initialize copies the public fields into
 * private ones. RegisterNotification then builds a one-entry dictionary that maps languageCode to
 * the body text, and posts it with the app id and a send time. languageCode stays "en" until
 * GetLanguageCode replaces it from the device language. So Initialize, and GetLanguageCode if
 * wanted, must run before RegisterNotification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assests.SDKManager.Scripts.Services.Extentions;

namespace Assests.SDKManager.Scripts.Services.Push
{
    public class PushNotifications : MonoSingleton<PushNotifications>
    {

        /// <summary>
        /// Public, so Unity serializes these and they can be set in the Inspector; they take effect
        /// only once Initialize copies them.
        /// </summary>
        public string appIdForAlvara;
        public string googleProjectNumberForAlvara;

        string _appId;
        string _googleProjectNumber;
        string languageCode = "en";

        protected override void Awake()
        {
            base.Awake();
        }

        public void Initialize()
        {
            _appId = appIdForAlvara;
            _googleProjectNumber = googleProjectNumberForAlvara;
        }

        public void RegisterNotification(string bodyText, double SecondsOffset)
        {
            var contentsDic = new Dictionary<string, string>() { { languageCode, bodyText } };
            //此处推送时间表示从现在开始推送时间间隔后，发送推送
            var send_after = DateTime.Now.AddSeconds(SecondsOffset);
            // DateTime.Now is local time: an offset of 3600 at 10:00 local gives 11:00 local, and
            // that DateTime is passed on here without conversion.
            this.PostNotification(contentsDic, send_after);
        }

        private void PostNotification(Dictionary<string, string> contentsDic, DateTime send_after)
        {
            PushService.PostNotification(_appId, contentsDic, send_after);
        }

        /// <summary>
        /// Returns nothing despite the name; it overwrites languageCode, which later
        /// RegisterNotification calls read. Any language not listed, including
        /// SystemLanguage.Unknown, falls back to "en".
        /// </summary>
        public void GetLanguageCode()
        {
            //接管用户系统语言
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    languageCode = "fr";
                    break;
                case SystemLanguage.German:
                    languageCode = "de";
                    break;
                case SystemLanguage.Italian:
                    languageCode = "it";
                    break;
                case SystemLanguage.Japanese:
                    languageCode = "ja";
                    break;
                case SystemLanguage.Korean:
                    languageCode = "ko";
                    break;
                case SystemLanguage.Portuguese:
                    languageCode = "pt";
                    break;
                case SystemLanguage.Russian:
                    languageCode = "ru";
                    break;
                case SystemLanguage.Spanish:
                    languageCode = "es";
                    break;
                case SystemLanguage.Chinese:
                    languageCode = "cn";
                    break;
                case SystemLanguage.ChineseSimplified:
                    languageCode = "zh-Hans";
                    break;
                case SystemLanguage.ChineseTraditional:
                    languageCode = "zh-Hant";
                    break;
                case SystemLanguage.Indonesian:
                    languageCode = "id";
                    break;
                case SystemLanguage.Thai:
                    languageCode = "th";
                    break;
                default:
                    languageCode = "en";
                    break;
            }
        }
    }
}
