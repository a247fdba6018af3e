/*
 * Shows the device battery level as text and a fill bar, refreshed every updateIntervalSec
 * seconds. GetBatteryLevel queries a Java class only on Android; on other platforms it returns
 * level -1, which SetBatteryStatus shows as "---".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using UniRx;
using System;

namespace Main.Sns
{
    public class BatteryStatus : MonoBehaviour
    {
        [SerializeField] Image imgLife = null;
        [SerializeField] Text txtLife = null;
        [SerializeField] Color colNormal;
        [SerializeField] Color colWarning;
        [SerializeField] float Threshold;
        [SerializeField] double updateIntervalSec;

        [DllImport("__Internal")]
        static extern float BatteryLevelNative();

        [DllImport("__Internal")]
        static extern int BatteryStateNative();

        private static int BATTERY_STATE_UNKOWN = -1;
        struct BatteryInfo
        {
            public int level;
            public int State; 
        }

        /// <summary>
        /// Observable.Interval emits first after one full interval, so nothing is shown until then;
        /// AddTo(this) ends the timer when the component is destroyed.
        /// </summary>
        private void Start()
        {
            // バトテリー残量取得
            Observable.Interval(TimeSpan.FromSeconds(updateIntervalSec)).Subscribe(l =>
            {
                SetBatteryStatus();
            }).AddTo(this);
        }

        public void SetBatteryStatus()
        {
            BatteryInfo info = GetBatteryLevel();

            // 残量表示
            txtLife.text = (string)(StringBufferTemporary.Sbt.i + info.level.ToString() + "%");
            // The color is reset on every update, so a warning from an earlier low reading does
            // not persist.
            imgLife.color = colNormal;
            imgLife.fillAmount = MathEx.CeilToInt(info.level, 5) / 100.0f;
            // The -1 check comes first, so an unknown level never gets the warning color. With
            // Threshold 20, a level of 20 turns the bar to colWarning and a level of 21 keeps
            // colNormal.
            if (info.level < 0)
            {
                txtLife.text = "---";
            }
            else if (info.level <= Threshold)
            {
                imgLife.color = colWarning;
            }
        }

        //バッテリー残量を取得 0～100
        //エラーの場合は-1
        private BatteryInfo GetBatteryLevel()
        {
            var info = new BatteryInfo();
            info.level = -1;
            info.State = BATTERY_STATE_UNKOWN;
            if (Application.platform == RuntimePlatform.Android)
            {
                // Any exception leaves the default values; if BatteryState fails after
                // BatteryLevel succeeded, the level already read is kept.
                try
                {
                    AndroidJavaObject cls = new AndroidJavaObject("cps.torneren.com.cpslibrary.GetBattery");
                    info.level = cls.CallStatic<int>("BatteryLevel");
                    info.State = cls.CallStatic<int>("BatteryState");
                }
                catch (Exception)
                {
                }
            }
            return info;
        }
    }
}
