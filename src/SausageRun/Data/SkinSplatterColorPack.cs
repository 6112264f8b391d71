/*
 * Holds three splatter colors and maps sausage types onto them: HoneyBun shares the Smoked color,
 * GillFin shares Weisswurst and FireBoots shares Blutwurst. Any other type throws
 * NotImplementedException.
 */
using System;
using UnityEngine;

namespace SausageRun.Data
{
    [Serializable]
    public class SkinSplatterColorPack
    {

        public Color Smoked, Weisswurst, Blutwurst;

        public Color Get(SausageType type)
        {
            switch (type)
            {
                case SausageType.Smoked:
                case SausageType.HoneyBun:
                    return Smoked;
                case SausageType.Weisswurst:
                case SausageType.GillFin:
                    return Weisswurst;
                case SausageType.Blutwurst:
                case SausageType.FireBoots:
                    return Blutwurst;
                default:
                    throw new NotImplementedException("unknown splatter color requested");
            }
        }
    }
}
