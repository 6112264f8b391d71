/*
 * Inspector values for the offer menu button: the root's shown position and its move duration.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable] 
    public class OfferMenuButtonSettings
    {
        public Vector3 rootShowTarget = new Vector3(166, -333, 0);
        public float moveTime = 0.3f;
    }
}
