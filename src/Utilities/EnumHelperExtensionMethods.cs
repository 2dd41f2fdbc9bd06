namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using API.Base;
    using VALNEVIK.Huxley.API.Configuration;
    using Framework.Mapping;

    /// <summary>
    /// Provides a variety of extension methods and utilities for Enum types.
    /// </summary>
    public static class EnumHelperExtensionMethods
    {
        /// <summary>
        /// Gets a simple string description of the product, with no profile information inserted.
        /// </summary>
        /// <param name="val">Enum type to retrieve the simple product name string for.</param>
        /// <returns>The generic localised name for a particular product. E.g. Standard Accounting, Plus Accounting etc.</returns>
        /// <remarks>
        /// This is only used in places where there is no profile available to resolve the dynamic placeholders. The current usage of this is:
        /// 1) Company file dialog selector screen
        /// 2) Product installation screens
        /// </remarks>
        public static string GetLocalisedText(this ProductCode val)
        {
            // Only these three editions have fixed text; every other code, None included, shows
            // its enum name.
            switch (val)
            {
                case ProductCode.Basics:
                    return "Basics";
                case ProductCode.Standard:
                    return "Standard";
                case ProductCode.Plus:
                    return "Plus";
                default:
                    return val.ToString();
            }
        }

        /// <summary>
        /// Retrieves a string value for an enum based on it's current localised value. Based on the Huxley Localisation system.
        /// The naming convention for enumeration types is: Enum_{Type}_Value where Value is the enum string value and Type is the System.Type.Name.
        /// e.g. Enum_CostModel_Job or Enum_BankReconPeriod_NoLink 
        /// </summary>
        /// <param name="val">A given enum to retrieve the localised string for.</param>
        /// <param name="profile">The profile instance to retrieve premium information from. This is used to insert the dynamic values of the product profile.</param>
        /// <example>enum.GetLocalisedText();</example>
        /// <returns>The localised enum value string. If one cannot be found, then the default string value of the given enum value is returned.</returns>
        /// <remarks>
        /// --> Things to note when localising enum values:
        /// Please follow the naming convention outlined above when generating new localised language keys in the language resources.
        /// Always ensure that when retrieving an enum value, a default is returned. When IL code is obfuscated, this can yield results that you may not have tested for.
        /// e.g a null value being returned and causing a run-time error.
        /// </remarks>
        public static string GetLocalisedText(this Enum val, IUIProductProfile profile = null)
        {
            // A null UI profile becomes a null business profile, so the lookup falls back to keys
            // with no product or region part.
            return val.GetLocalisedText(profile == null ? null : profile.BusinessObject);
        }

        /// <summary>
        /// Retrieves a string value for an enum based on it's current localised value. Based on the Huxley Localisation system.
        /// The naming convention for enumeration types is: Enum_{Type}_Value where Value is the enum string value and Type is the System.Type.Name.
        /// e.g. Enum_CostModel_Job or Enum_BankReconPeriod_NoLink 
        /// </summary>
        /// <param name="val">A given enum to retrieve the localised string for.</param>
        /// <param name="profile">The profile instance to retrieve premium information from. This is used to insert the dynamic values of the product profile.</param>
        /// <example>enum.GetLocalisedText(iProductProfile);</example>
        /// <returns>The localised enum value string. If one cannot be found, then the default string value of the given enum value is returned.</returns>
        /// <remarks>
        /// --> Things to note when localising enum values:
        /// Please follow the naming convention outlined above when generating new localised language keys in the language resources.
        /// Always ensure that when retrieving an enum value, a default is returned. When IL code is obfuscated, this can yield results that you may not have tested for.
        /// e.g a null value being returned and causing a run-time error. 
        /// </remarks>
        public static string GetLocalisedText(this Enum val, IProductProfile profile)
        {
            // An empty suffix means no suffixed keys are tried at all.
            return GetLocalisedText(val, profile, string.Empty);
        }

        /// <summary>
        /// Retrieves a string value for an enum based on it's current localised value. Based on the Huxley Localisation system.
        /// The naming convention for enumeration types is: Enum_{Type}_Value where Value is the enum string value and Type is the System.Type.Name.
        /// e.g. Enum_CostModel_Job or Enum_BankReconPeriod_NoLink 
        /// </summary>
        /// <param name="val">A given enum to retrieve the localised string for.</param>
        /// <param name="profile">The profile instance to retrieve premium information from. This is used to insert the dynamic values of the product profile.</param>
        /// <param name="suffix">The suffix containing the product tier, addon activation state etc.</param>
        /// <example>enum.GetLocalisedText(iProductProfile, "TIER");</example>
        /// <returns>The localised enum value string. If one cannot be found, then the default string value of the given enum value is returned.</returns>
        /// <remarks>
        /// --> Things to note when localising enum values:
        /// Please follow the naming convention outlined above when generating new localised language keys in the language resources.
        /// Always ensure that when retrieving an enum value, a default is returned. When IL code is obfuscated, this can yield results that you may not have tested for.
        /// e.g a null value being returned and causing a run-time error. 
        /// </remarks>
        public static string GetLocalisedText(this Enum val, IUIProductProfile profile, string suffix)
        {
            return val.GetLocalisedText(profile == null ? null : profile.BusinessObject, suffix);
        }

        /// <summary>
        /// Retrieves a string value for an enum based on it's current localised value. Based on the Huxley Localisation system.
        /// The naming convention for enumeration types is: Enum_{Type}_Value where Value is the enum string value and Type is the System.Type.Name.
        /// e.g. Enum_CostModel_Job or Enum_BankReconPeriod_NoLink 
        /// </summary>
        /// <param name="val">A given enum to retrieve the localised string for.</param>
        /// <param name="profile">The profile instance to retrieve premium information from. This is used to insert the dynamic values of the product profile.</param>
        /// <param name="suffix">The suffix containing the product tier, addon activation state etc.</param>
        /// <example>enum.GetLocalisedText(iProductProfile, "TIER");</example>
        /// <returns>The localised enum value string. If one cannot be found, then the default string value of the given enum value is returned.</returns>
        /// <remarks>
        /// --> Things to note when localising enum values:
        /// Please follow the naming convention outlined above when generating new localised language keys in the language resources.
        /// Always ensure that when retrieving an enum value, a default is returned. When IL code is obfuscated, this can yield results that you may not have tested for.
        /// e.g a null value being returned and causing a run-time error. 
        /// </remarks>
        public static string GetLocalisedText(this Enum val, IProductProfile profile, string suffix)
        {
            // The key is built as Enum_{TypeName}_{Value}, e.g. Enum_CostModel_Job; flag
            // combinations use the comma-joined ToString form, so they rarely have their own key.
            const string LookupPrefix = "Enum_";
            var lookupText = LookupPrefix + val.GetType().Name + "_" + val;
            var returnValue = LocalisationUtils.GetLocalisedText(lookupText, profile, suffix);

            // The lookup echoes the key back when no resource matched, so equality with the key
            // means "not found" rather than "found a value equal to the key".
            if (lookupText.Equals(returnValue))
            {
                //Check generic text..
                returnValue = LocalisationUtils.GetLocalisedText(LookupPrefix + val.GetType().Name, profile);
                // The fallback is one resource per enum type holding every value's text separated
                // by '|', indexed by the underlying value.
                var splitParams = returnValue.Split(new[] { '|' });

                // The pipe list is used only when it has exactly one entry per defined value; any
                // other count falls back to the enum's own name.
                if (Enum.GetValues(val.GetType()).Length == splitParams.Length)
                {
                    try
                    {
                        // Indexing by underlying value assumes values run 0, 1, 2 and so on; a
                        // negative or gapped value throws and is caught below.
                        returnValue = splitParams[GetUnderlyingEnumValue(val)]; 
                    }
                    catch (IndexOutOfRangeException)
                    {
                        returnValue = val.ToString();
                    }
                }
                else
                {
                    // Returns the raw name without the profile check below, so the null result
                    // further down only ever follows a key that was found.
                    return val.ToString();
                }
            }
            else
            {
                // If this resource is for a product that should NOT have a localized value but the resource compared did not match that profile (i.e. no suffiix, then return null))
                if (profile != null && ProfilesToRemoveEnumValues.HasMappingForEnumProduct(val, profile.ProductCode, profile.ComplianceRegion))
                {
                    // A null here tells callers the value should be hidden for this product and
                    // region; callers building lists must allow for null text.
                    return null;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the underlying enum value instead of the string representation
        /// </summary>
        /// <param name="val">Instance of the enum</param>
        /// <returns>The real value</returns>
        public static int GetUnderlyingEnumValue(Enum val)
        {
            // NOTE: This method is an unparalleled hack around
            //       not being able to have any control over
            //       the db private usage of enums as a cast
            //       of int or short.
            switch (val.GetTypeCode())
            {
                case TypeCode.Int16:
                    // Each branch converts to the enum's own underlying type before widening,
                    // since casting a boxed enum straight to int throws for non-int underlying
                    // types.
                    return (Int16)Convert.ChangeType(val, typeof(Int16), CultureInfo.InvariantCulture);
                case TypeCode.UInt16:
                    return (UInt16)Convert.ChangeType(val, typeof(UInt16), CultureInfo.InvariantCulture);
                case TypeCode.Byte:
                    return (Byte)Convert.ChangeType(val, typeof(Byte), CultureInfo.InvariantCulture);
                case TypeCode.SByte:
                    return (SByte)Convert.ChangeType(val, typeof(SByte), CultureInfo.InvariantCulture);
                case TypeCode.Int32:
                    return (Int32)Convert.ChangeType(val, typeof(Int32), CultureInfo.InvariantCulture);
                case TypeCode.UInt32:
                    // UInt32 values above int.MaxValue wrap to negative numbers here.
                    return (Int32)(UInt32)Convert.ChangeType(val, typeof(UInt32), CultureInfo.InvariantCulture);
                default:
                    // Int64, UInt64 and any other underlying type all map to 0, which would make
                    // every such value look like the first pipe entry and like an empty flag.
                    return 0;
            }
        }

        /// <summary>
        /// Splits a set of enum values that have been combinged as bit flags into the set them
        /// represent using standard yield syntax
        /// </summary>
        /// <typeparam name="TEnum">The enum type to split</typeparam>
        /// <param name="combinedEnum">The combined enum of flags to split</param>
        /// <returns>Stream of the combined enums</returns>
        public static IEnumerable<TEnum> SplitEnumBitFlagValues<TEnum>(TEnum combinedEnum) where TEnum : struct
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException("Parameter must be enum type", "combinedEnum");
            }

            foreach (Enum enumValue in Enum.GetValues(typeof(TEnum)))
            {
                // The combined value is re-parsed from its string on every pass; it does not
                // change inside the loop.
                var combinedEnumValue = GetUnderlyingEnumValue((Enum)Enum.Parse(typeof(TEnum), combinedEnum.ToString()));
                var enumUnderlyingValue = GetUnderlyingEnumValue(enumValue);
                // A defined value of 0 always passes the mask test, so a None-style member is
                // yielded only for a zero input.
                if ((combinedEnumValue & enumUnderlyingValue) == enumUnderlyingValue && (enumUnderlyingValue != 0 || combinedEnumValue == 0))
                    yield return (TEnum)Enum.Parse(typeof(TEnum), enumValue.ToString());
            }
        }

        /// <summary>
        /// Provides a dictionary of all enums and their localised result.
        /// </summary>
        /// <param name="lst">The source list.</param>
        /// <returns>A dictionary of all enums and their localised result values.</returns>
        public static Dictionary<Enum, string> LocalisedEnumDictionary(this System.Collections.IList lst)
        {
            return LocalisedEnumDictionary(lst, null);
        }

        /// <summary>
        /// Provides a dictionary of all enums and their localised result.
        /// </summary>
        /// <param name="lst">The source list.</param>
        /// <param name="profile">A given product profile that will be used when performing the localisation.</param>
        /// <returns>A dictionary of all enums and their localised result values.</returns>
        public static Dictionary<Enum, string> LocalisedEnumDictionary(this System.Collections.IList lst, IUIProductProfile profile)
        {
            var returnVal = new Dictionary<Enum, string>();

            foreach (object o in lst)
            {
                if (o is Enum)
                {
                    // Dictionary.Add throws if the list holds the same enum value twice.
                    returnVal.Add((Enum)o, ((Enum)o).GetLocalisedText(profile));
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Returns a localized key value pair list Key=enum value, Value=localized enum display text.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A list of localised values.</returns>
        public static System.Collections.IList GetEnumLocalisedTextList(this Type type)
        {
            return GetEnumLocalisedTextList(type, null);
        }

        /// <summary>
        /// Returns a localized key value pair list Key=enum value, Value=localized enum display text, ordered by the value of Key 
        /// as opposed to ordering by localized Key names.
        /// This is required because a list that is ordered by an enumerated Key of string inherently orders by the 
        /// string value of the enum and not the underlying value. This sequence is returned ordered by
        /// the underlying numeric value of the enum (what it's instance actually holds). This is required, for example,
        /// when displaying the month list in a certain Huxley Date control. It would cause the months to be displayed
        /// in alphabetical order, instead of it's numeric day order (Dec, Feb, Jan, Mar and so on).
        /// </summary>
        /// <param name="type">The type to return localised values for.</param>
        /// <returns>An ordered sequence of key-value pair values representing the given enum type.</returns>
        public static IList<KeyValuePair<Enum, string>> GetEnumLocalisedTextListOrderedByKey(this Type type)
        {
            // The cast only succeeds because the untyped overload always returns a List of
            // KeyValuePair<Enum, string>; ordering by Enum keys compares underlying values, e.g.
            // months stay Jan, Feb, Mar.
            return ((IList<KeyValuePair<Enum, string>>)GetEnumLocalisedTextList(type)).OrderBy(a => a.Key).ToList();
        } 

        /// <summary>
        /// Returns a localized key value pair list Key=enum value, Value=localized enum display text.
        /// </summary>
        /// <param name="type">The type to use.</param>
        /// <param name="profile">The profile to use when localising.</param>
        /// <returns>A list of localised values.</returns>
        public static System.Collections.IList GetEnumLocalisedTextList(this Type type, IUIProductProfile profile)
        {
            var enumValues = Enum.GetValues(type);
            var localisedTexts = new List<KeyValuePair<Enum, string>>(enumValues.Length);

            foreach (Enum enumValue in enumValues)
            {
                // Text may be null for values hidden for the profile, so bound controls can show
                // blank entries.
                localisedTexts.Add(new KeyValuePair<Enum, string>(enumValue, enumValue.GetLocalisedText(profile)));
            }

            return localisedTexts;
        }

        /// <summary>
        /// Returns a localized list of KeyValueTriplet's generically typed for Enums and localized text.
        /// The KeyValueTriplet structure contains the Enum instance, the numeric value (int) of the Enum instance
        /// and a localised string for the enum target instance.
        /// </summary>
        /// <typeparam name="T">Anything that derives explicitly from int should be valid here.</typeparam>
        /// <param name="type">The type to use.</param>
        /// <returns>A list of key value pairs not unlike the standard dictionary class.</returns>
        public static System.Collections.IList GetEnumExtendedBindingList<T>(this Type type)
        {
            return GetEnumExtendedBindingList<T>(type, null);
        }

        /// <summary>
        /// Returns a localized list of KeyValueTriplet's generically typed for Enums and localized text.
        /// The KeyValueTriplet structure contains the Enum instance, the numeric value (int) of the Enum instance
        /// and a localised string for the enum target instance.
        /// </summary>
        /// <typeparam name="T">Anything that derives explicitly from int should be valid here.</typeparam>
        /// <param name="type">The type to use.</param>
        /// <param name="profile">The profile to use when localising.</param>
        /// <returns>A list of key value pairs not unlike the standard dictionary class.</returns>
        public static System.Collections.IList GetEnumExtendedBindingList<T>(this Type type, IUIProductProfile profile)
        {
            return type.GetEnumLocalisedValues<T>(profile);
        }

        /// <summary>
        /// Returns a localized generic and typed list of KeyValueTriplet's.
        /// The KeyValueTriplet structure contains the Enum instance, supplied generic value instance
        /// representing the value of the Enum instance, and a localised string for the enum target instance.
        /// </summary>
        /// <typeparam name="T">The generic numeric parameter. Anything that derives explicitly from int should
        /// be valid here. All other types will throw an invalid cast exception.</typeparam>
        /// <param name="type">The type to use.</param>
        /// <returns>A localized list of key value triplets.</returns>
        public static List<KeyValueTriplet<Enum, T, string>> GetEnumLocalisedValues<T>(this Type type)
        {
            return type.GetEnumLocalisedValues<T>(null);
        }

        /// <summary>
        /// Returns a localized generic and typed list of KeyValueTriplet's.
        /// The KeyValueTriplet structure contains the Enum instance, supplied generic value instance
        /// representing the value of the Enum instance, and a localised string for the enum target instance.
        /// </summary>
        /// <typeparam name="T">The generic numeric parameter. Anything that derives explicitly from int should
        /// be valid here. All other types will throw an invalid cast exception.</typeparam>
        /// <param name="type">The type to use.</param>
        /// <param name="profile">The profile to use when localising.</param>
        /// <returns>A localized list of key value triplets.</returns>
        public static List<KeyValueTriplet<Enum, T, string>> GetEnumLocalisedValues<T>(this Type type, IUIProductProfile profile)
        {
            // Convert.ChangeType throws for a T that cannot hold a value, e.g. a byte T with a
            // value above 255.
            return Enum.GetValues(type)
                       .Cast<Enum>()
                       .Select(value => new { value, changeType = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) })
                       .Select(a => new KeyValueTriplet<Enum, T, string>(a.value, a.changeType, a.value.GetLocalisedText(profile)))
                       .ToList();
        }
    }
}
