using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Base for per-network mediation settings. Subclasses name the builder class used on each
    /// platform.
    /// </summary>
    public abstract class MediationExtras
    {
        public abstract string AndroidMediationExtraBuilderClassName { get; }
        public abstract string IOSMediationExtraBuilderClassName { get; }

        public MediationExtras()
        {
            // Starts empty so callers can add keys without a null check.
            Extras = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets or sets the Extras object which maps string keys to values
        /// </summary>
        public Dictionary<string, string> Extras { get; protected set; }
    }
}
