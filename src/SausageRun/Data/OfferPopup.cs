/*
 * Serializable containers for an offer popup's timer and icon. Each one pairs its displayed UI
 * elements with a nested Visuals class holding the localised GameText, colour or sprite to show in
 * them.
 */
using System;
using SausageRun.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.Data
{
    #region DISPLAY
    [Serializable]
    public class OfferPopupTimer
    {
        [Serializable]
        public class Visuals
        {
            public GameText Prefix;
            public Color PrefixColor;
        }

        public TextDisplayPack Prefix;

        public TextDisplayPack Time;
    }

    [Serializable]
    public class OfferPopupIcon
    {
        [Serializable]
        public class Visuals
        {
            public Sprite Image;
            public GameText Text;
            public Color TextColor;
        }

        public Image Image;
        public TextDisplayPack Text;
    }
    #endregion
}
