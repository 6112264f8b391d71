/*
 * Serializable record of a button sender with location and name strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Project.Scripts.Data
{
    [Serializable]
    public class ButtonDeltaEvent
    {
        public Button Sender;
        public string Location;
        public string Name;
    }
}
