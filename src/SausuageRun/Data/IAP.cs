/*
 * Describes one store product with separate Google and Apple strings, and returns the one for the
 * running platform.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SausuageRun.Data
{
    [Serializable]
    public class IAP
    {
        public string Name;

        public string GoogleURL;
        public string AppleURL;

        public UnityEngine.Purchasing.ProductType Type;

        public string Get()
        {
            var platform = Application.platform;
            switch (platform)
            {
                // The Windows and macOS editors use the Google string along with Android. iPhone
                // uses the Apple string, and any other platform throws.
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                case RuntimePlatform.OSXEditor:
                    return GoogleURL;

                case RuntimePlatform.IPhonePlayer:
                    return AppleURL;
            }
            throw new NotImplementedException("platform not supported for store item::" + platform);
        }

        public override string ToString()
        {
            // Calls Get, so ToString also throws on an unsupported platform.
            var builder = new StringBuilder();
            builder.AppendFormat("IAP Item::{0}\n", Name);
            builder.AppendFormat("\tGoogle::{0}\n", GoogleURL);
            builder.AppendFormat("\tApple::{0}\n", AppleURL);
            builder.AppendFormat("\tCurrent::{0}", Get());
            return builder.ToString();
        }
    }
}
