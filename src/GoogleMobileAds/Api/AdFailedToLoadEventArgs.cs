using System;

namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Event data passed to handlers when an ad request fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message of the event.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
