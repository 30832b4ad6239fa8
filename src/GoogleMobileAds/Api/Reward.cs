using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event data for a rewarded ad, carrying the reward's type and amount.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets or sets the type of the reward, e.g. "coins".
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the amount of the reward, e.g. 10.0.
        /// </summary>
        public double Amount { get; set; }
    }
}
