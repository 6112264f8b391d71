/*
 * Exposes hideHUD as a static flag stored in PlayerPrefs as 1 or 0. It is saved on every set and
 * reads false when unset.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable]
    public class DebugSettings
    {
        public static bool hideHUD
        {
            get
            {
                return PlayerPrefs.GetInt("hide_hud", 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("hide_hud", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
}
