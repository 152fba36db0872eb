/*
 * Wraps an Android Java plugin so game code can read device data (phone number, language, country,
 * SDK level), show toasts, dialogs and a busy indicator, hide the system bars and schedule local
 * notifications. Every call reaches the static mPlugin only on Android; elsewhere the getters
 * return fixed defaults and the actions do nothing. The static constructor sets up the plugin and
 * a host component whose instance methods handle focus changes and dialog clicks. Clicks go to the
 * callback stored by the latest ShowDialog call.
 */
using UnityEngine;
using System;

namespace SelreTix
{
    public class DRARIRANativeUtil : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake during AddComponent in the static constructor, then assigned again from
        /// AddComponent's result.
        /// </summary>
        private static DRARIRANativeUtil mInst;
        /// <summary>
        /// Written only by SetHideSystemUI and read on every focus gain.
        /// </summary>
        private static bool mIsHideSystemUI = false;

        /// <summary>
        /// Holds a single callback, so each ShowDialog call replaces any earlier one.
        /// </summary>
        private static System.Action<int> mDialogCallback;

        ///////////////////////////////////////////////////////////
        /// Android
        private static AndroidJavaObject mPlugin = null;

        /// <summary>
        /// Runs once before the first static member is used. Init gets the current activity and a
        /// name string equal to the host GameObject's name created below.
        /// </summary>
        static DRARIRANativeUtil()
        {
            if (null == mPlugin)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

                    mPlugin = new AndroidJavaClass("net.selretix.plugin.DRARIRANativeUtil");
                    mPlugin.CallStatic("Init", activity, "DRARIRANativeUtil");
                }
            }

            if (mInst == null)
            {
                // The host object is needed so the instance methods OnApplicationFocus and OnClick
                // have a component to run on.
                var go = new GameObject("DRARIRANativeUtil");
                mInst = go.AddComponent<DRARIRANativeUtil>();
            }
        }

        void Awake()
        {
            mInst = this;
            // Keeps the host alive across scene loads, so focus and click handling continue after
            // a scene change.
            GameObject.DontDestroyOnLoad(this);
        }

        void OnApplicationFocus(bool _focusStatus)
        {
            // Hiding is applied again each time the app regains focus while the flag is set.
            if (_focusStatus && mIsHideSystemUI)
            {
                HideSystemUI();
            }
        }

        //////////////////////////////////////////////////////////////
        /// Device
        public static string GetPhoneNumber()
        {
            string strResult = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                strResult = mPlugin.CallStatic<string>("GetPhoneNumber");
            }

            return strResult;
        }

        public static string GetSystemLanguage()
        {
            string strResult = "EN_US";

            if (Application.platform == RuntimePlatform.Android)
            {
                strResult = mPlugin.CallStatic<string>("GetSystemLanguage");

                // A null or empty plugin result falls back to EN_US. The final value is
                // upper-cased, so a returned en_gb becomes EN_GB.
                if (string.IsNullOrEmpty(strResult) && string.IsNullOrEmpty(strResult))
                    strResult = "EN_US";
            }

            return strResult.ToUpper();
        }

        public static string GetSystemCountry()
        {
            string strResult = "USA";

            if (Application.platform == RuntimePlatform.Android)
            {
                strResult = mPlugin.CallStatic<string>("GetSystemCountry");

                if (string.IsNullOrEmpty(strResult) && string.IsNullOrEmpty(strResult))
                    strResult = "USA";
            }

            return strResult.ToUpper();
        }

        public static string GetCountryCode()
        {
            string strResult = "US";

            if (Application.platform == RuntimePlatform.Android)
            {
                // Tries the SIM country first, then the network country, then US. With no SIM code
                // and a network code of kr, the result is KR.
                strResult = mPlugin.CallStatic<string>("GetSimCountryCode");

                if (string.IsNullOrEmpty(strResult))
                {
                    strResult = mPlugin.CallStatic<string>("GetNetCountryCode");
                    if (string.IsNullOrEmpty(strResult))
                        strResult = "US";
                }
            }

            return strResult.ToUpper();
        }

        public static string GetSimCountryCode()
        {
            string strResult = "US";

            if (Application.platform == RuntimePlatform.Android)
            {
                strResult = mPlugin.CallStatic<string>("GetSimCountryCode");

                if (string.IsNullOrEmpty(strResult))
                    strResult = "US";
            }

            return strResult.ToUpper();
        }

        public static string GetNetCountryCode()
        {
            string strResult = "US";

            if (Application.platform == RuntimePlatform.Android)
            {
                strResult = mPlugin.CallStatic<string>("GetNetCountryCode");

                if (string.IsNullOrEmpty(strResult))
                    strResult = "US";
            }

            return strResult.ToUpper();
        }

        public static int GetSDKVersion()
        {
            // Off Android this default of 9 is returned, which is below the threshold
            // SetHideSystemUI checks.
            int iVersion = 9;

            if (Application.platform == RuntimePlatform.Android)
            {
                iVersion = mPlugin.CallStatic<int>("GetSDKVersion");
            }

            return iVersion;
        }

        void HideSystemUI()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mPlugin.CallStatic("HideSystemUI");
            }
        }

        public static void SetHideSystemUI(bool _b)
        {
            mIsHideSystemUI = _b;
            // Hiding needs SDK 19 or higher. Lower versions, and every non-Android platform
            // through the default 9, leave the flag false.
            if (GetSDKVersion() < 19)
                mIsHideSystemUI = false;
        }

        ///////////////////////////////////////////////////////////
        /// 알림
        public static void StartActivityIndicator(string _msg = null)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // A null message selects the plugin call with no arguments instead of passing null
                // through.
                if (_msg == null)
                    mPlugin.CallStatic("StartActivityIndicator");
                else
                    mPlugin.CallStatic("StartActivityIndicator", _msg);
            }
        }

        public static void StopActivityIndicator()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mPlugin.CallStatic("StopActivityIndicator");
            }
        }

        public static void ShowToast(string _msg)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mPlugin.CallStatic("ShowToast", _msg);
            }
        }

        public static void ShowDialog(string _title, string _msg, string _ok, System.Action<int> _callback)
        {
            // The one- and two-button forms pass null for unused buttons, which the six-argument
            // form sends to the plugin as empty strings.
            ShowDialog(_title, _msg, _ok, null, null, _callback);
        }

        public static void ShowDialog(string _title, string _msg, string _yes, string _no, System.Action<int> _callback)
        {
            ShowDialog(_title, _msg, _yes, _no, null, _callback);
        }

        public static void ShowDialog(string _title, string _msg, string _btn1, string _btn2, string _btn3, System.Action<int> _callback)
        {
            // The callback is stored on every platform, but the dialog is only shown on Android.
            mDialogCallback = _callback;

            if (Application.platform == RuntimePlatform.Android)
            {
                mPlugin.CallStatic("ShowDialog", _title, _msg, string.IsNullOrEmpty(_btn1) ? string.Empty : _btn1,
                    string.IsNullOrEmpty(_btn2) ? string.Empty : _btn2, string.IsNullOrEmpty(_btn3) ? string.Empty : _btn3);
            }
        }

        /// <summary>
        /// Receives a button value as text, hides the dialog, then hands the parsed number to the
        /// stored callback. int.Parse throws if the text is not a whole number.
        /// </summary>
        public void OnClick(string _str)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mPlugin.CallStatic("HideDialog");
            }

            if (mDialogCallback != null)
            {
                mDialogCallback(int.Parse(_str));
            }
        }

        ///////////////////////////////////////////////////////////
        /// 로컬 Notification

        public static void ClearLocalNotification(int _id)
        {
        }

        public static void ScheduleLocalNotification(int _id, string _icon, string _title, string _msg, int _hour, int _interval, bool _repeat = false)
        {
            // Passes all values to the plugin unchanged; off Android the call does nothing.
            if (Application.platform == RuntimePlatform.Android)
                mPlugin.CallStatic("ScheduleLocalNotification", _id, _icon, _title, _msg, _hour, _interval, _repeat);
        }

        public static void ScheduleLocalNotification(int id, string iconName, string title, string text, TimeSpan time, bool isRepeat = false)
        {
            // Days fold into hours and minutes into seconds: 1 day 2 h 3 min 4 s gives hour 26 and
            // interval 184. Milliseconds are dropped.
            int hour = time.Hours + (time.Days * 24);
            int Interval = (time.Minutes * 60) + time.Seconds;
            ScheduleLocalNotification(id, iconName, title, text, hour, Interval, isRepeat);
        }
    }
}
