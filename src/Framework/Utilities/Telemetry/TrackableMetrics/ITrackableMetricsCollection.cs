/*
 * Declares Add for id/value string pairs and a Collection list of Metric objects.
 */
using System.Collections.Generic;
using VALNEVIK.Hubble.SDK.Models;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public interface ITrackableMetricsCollection
    {
        void Add(string id, string value);
        List<Metric> Collection { get; }
    }
}
