/*
 * Groups the UI parts of an offer button. Each class holds the scene Image or TextDisplayPack
 * references, and its nested Visuals class holds the colours or sprite meant for them. None of
 * these types has methods, so nothing here applies a Visuals set to its references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SausageRun.Runtime;

namespace SausageRun.Data
{
    #region DISPLAYS
    [Serializable]
    public class OfferButtonCoin
    {
        public Image Background;
        public Image BackgroundShine;
        public Image Frame;
        public Image FrameOutline;
        public Image Shadow;

        /// <summary>
        /// Each colour matches by name one of the five Image fields above.
        /// </summary>
        [Serializable]
        public class Visuals
        {
            public Color BackgroundColor;
            public Color BackgroundShineColor;
            public Color FrameColor;
            public Color FrameOutlineColor;
            public Color ShadowColor;
        }
    }

    [Serializable]
    public class OfferButtonIcon
    {
        [Serializable]
        public class Visuals
        {
            public Sprite Image;
        }

        public Image Image;
    }

    [Serializable]
    public class OfferButtonStar
    {
        [Serializable]
        public class Visuals
        {
            public Color BackgroundColor;
            public Color ForegroundColor;
        }

        public Image Background;
        public Image Foreground;
    }

    [Serializable]
    public class OfferTitle
    {
        [Serializable]
        public class Visuals
        {
            public Color TextColor;
            public Color OutlineColor;
        }

        public TextDisplayPack Display;
    }
    #endregion
}
