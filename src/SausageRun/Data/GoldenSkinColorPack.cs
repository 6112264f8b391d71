/*
 * Serializable pair of frame and background colours for a golden skin.
 */
using System;
using UnityEngine;

namespace SausageRun.Data
{
    [Serializable]
    public class GoldenSkinColorPack
    {
        public Color Frame;
        public Color Background;
    }
}
