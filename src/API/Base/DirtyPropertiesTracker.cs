/*
 * Keeps a true/false dirty flag for each UIPropertyMappingSummary in a concurrent dictionary keyed
 * by that class's own equality. Setting marks an entry true, resetting turns existing true entries
 * false, and properties never recorded count as dirty.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public class DirtyPropertiesTracker
    {
        private readonly ConcurrentDictionary<UIPropertyMappingSummary, bool> _dirtyProperties = new ConcurrentDictionary<UIPropertyMappingSummary, bool>();

        public bool IsPropertyAbsentOrDirty(UIPropertyMappingSummary property)
        {
            if (property == null)
            {
                return true;
            }

            // Null and unrecorded properties both report true; only a property that was set and
            // then reset reports false.
            return this._dirtyProperties.TryGetValue(property, out bool isDirty) ? isDirty : true;
        }

        public void SetDirtyProperty(UIPropertyMappingSummary property)
        {
            this._dirtyProperties[property] = true;
        }

        public void ResetDirtyProperty(UIPropertyMappingSummary property)
        {
            // TryUpdate changes the entry only if it is currently true, and an absent property is
            // not added.
            this._dirtyProperties.TryUpdate(property, false, true);
        }

        public void ResetDirtyProperties()
        {
            // Loops over a list snapshot of the keys rather than the live collection.
            foreach (UIPropertyMappingSummary property in this._dirtyProperties.Keys.ToList())
            {
                this._dirtyProperties.TryUpdate(property, false, true);
            }
        }

        public bool ContainsAnyPropertApartFrom(IEnumerable<string> excludedProperties)
        {
            // Looks at every recorded entry, including reset ones whose value is false, so this
            // tests whether a property is recorded, not whether it is dirty.
            return this._dirtyProperties.Any(dirtyProperty => !excludedProperties.Contains(dirtyProperty.Key.PropertyName));
        }
    }
}
