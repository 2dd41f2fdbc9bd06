/*
 * Accumulates telemetry metrics as id/value pairs of the SDK's Metric type, in the order added,
 * with duplicates kept. Collection returns the live list, not a copy.
 */
using System.Collections.Generic;
using VALNEVIK.Hubble.SDK.Models;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public class TrackableMetricsCollection : ITrackableMetricsCollection
    {
        private readonly List<Metric> _collection;
        public List<Metric> Collection
        {
            get { return _collection;}
        }

        public TrackableMetricsCollection()
        {
            _collection = new List<Metric>();
        }

        public void Add(string id, string value)
        {
            _collection.Add(new Metric(id, value));
        }
    }
}
