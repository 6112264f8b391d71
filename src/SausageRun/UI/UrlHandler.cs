using UnityEngine;
using System;

namespace SausageRun.UI {
	public class UrlHandler : MonoBehaviour {
        /// <summary>
        /// Replaces every "https" in the string, not only the scheme, so any other occurrence in
        /// the URL is changed too.
        /// </summary>
        public void OpenURL(string url) {
            //Replace https with http by hand for time being since google mark that and some more url as threats.
            var noHttpsUrl = url.Replace("https", "http");
            Application.OpenURL(noHttpsUrl);
        }
    }
}
