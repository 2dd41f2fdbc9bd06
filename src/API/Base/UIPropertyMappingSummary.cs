using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Defines the property mapping within the data class
    /// </summary>
    public class UIPropertyMappingSummary
    {
        /// <summary>
        /// Each of these values but InternalMapping takes part in equality; MappedType not in the hash code.
        /// </summary>
        public UIPropertyMappingSummary(string propertyName, Type mappedType, int? mappedKey, bool internallyMapping)
        {
            this.PropertyName = propertyName;
            this.MappedType = mappedType;
            this.MappedKey = mappedKey;
            this.InternalMapping = internallyMapping;
        }

        public Type MappedType { get; private set; }

        /// <summary>
        /// The name of the mapped property
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// The key within the mapped object
        /// </summary>
        public int? MappedKey { get; private set; }

        public bool InternalMapping { get; private set; }

        public static bool operator ==(UIPropertyMappingSummary obj1, UIPropertyMappingSummary obj2)
        {

            // Two null references compare equal. A null on the left and an object on the right
            // compare unequal.
            if (ReferenceEquals(obj1, null))
            {
                if (ReferenceEquals(obj2, null))
                {
                    //handle comparison if both are null.
                    return true;
                }
                return false;
            }

            return obj1.Equals(obj2);

        }

        public static bool operator !=(UIPropertyMappingSummary obj1, UIPropertyMappingSummary obj2)
        {

            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A derived summary type never equals this type.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }



            var other = obj as UIPropertyMappingSummary;

            if (other != null)
            {
                // A summary with a null PropertyName never equals another one.
                if (other.PropertyName == null)
                {
                    return false;
                }


                // Keys must match exactly, and two null keys count as a match.
                if (other.PropertyName.Equals(this.PropertyName) && other.MappedKey == this.MappedKey)
                {
                    // if the type is equal or our UI type ancestor is subclassed on the source object property
                    //e.g. UI.ActualObject is subclassed by UI.Bidule
                    //in the IUI.ActualObject(Bidule), MappedType = UI.Actual Object, other.MappedType = UI.Bidule, 
                    //This would not pass without MappedType.IsAssignableFrom,
                    //as LeftHandSide = RightHandSide would evaluate false. In this situation however, we want it to evaluate true.
                    //e.g. UI.ActualObject is not subclassed by UI.Bidule
                    //However in the IUI.Object((UI.ActualObject)), MappedType = UI.Bidule, other.MappedType = UI.ActualObject
                    //This would pass only by checking based off other.MappedType.IsAssignableFrom, which is clearly not what we want.
                    if (other.MappedType == this.MappedType || (this.MappedType != null && this.MappedType.IsAssignableFrom(other.MappedType)))
                    {
                        return true;
                    }

                }
            }

            return false;

        }

        public override int GetHashCode()
        {
            // A missing key is replaced with int.MinValue and padded to a fixed width before
            // hashing. MappedType is left out: a subtype's summary equals its base type's.
            return ((this.PropertyName ?? string.Empty) + this.MappedKey.GetValueOrDefault(int.MinValue).ToString().PadLeft(20)).GetHashCode();
        }

    }
}
