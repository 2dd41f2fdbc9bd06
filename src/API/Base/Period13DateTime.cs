/*
 * Wraps a DateTime together with a flag that marks it as period 13, and mirrors most of the
 * DateTime API by delegating to the wrapped value. Arithmetic operators and Add methods return new
 * values that keep the flag. Ordering operators and Compare look only at the date, while equality
 * needs both the date and the flag to match. Formatting puts '*' in front of a flagged value and
 * TryParse removes a leading '*' to set the flag, so the two round-trip. IConvertible calls go to
 * the DateTime, except ToString, which keeps the prefix.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VALNEVIK.Huxley.UI.API.Base
{
    [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
    [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
    public struct Period13DateTime : IComparable, IFormattable, IConvertible, IComparable<Period13DateTime>, IEquatable<Period13DateTime>
    {
        /// <summary>
        /// Defaults to false, so default(Period13DateTime) is an unflagged DateTime.MinValue.
        /// </summary>
        private bool _isPeriod13;

        /// <summary>
        /// The struct is mutable: setting this on a copy, such as one read from a collection,
        /// leaves the original unchanged.
        /// </summary>
        public bool IsPeriod13
        {
            get
            {
                return this._isPeriod13;
            }
            set
            {
                this._isPeriod13 = value;
            }
        }

        private DateTime _dateTimeValue;

        /// <summary>
        /// GetHashCode uses only this value, so changing it on an instance already stored as a hash
        /// key makes that key unreachable.
        /// </summary>
        public DateTime DateTimeValue
        {
            get
            {
                return this._dateTimeValue;
            }
            set
            {
                this._dateTimeValue = value;
            }
        }

        /// <summary>
        /// All other constructors chain here with isPeriod13 false; only this one can set the flag.
        /// </summary>
        public Period13DateTime(DateTime datetime, bool isPeriod13)
        {
            this._isPeriod13 = isPeriod13;
            this._dateTimeValue = datetime;
        }

        public Period13DateTime(long ticks) : this(new DateTime(ticks), false)
        {
        }

        public Period13DateTime(long ticks, DateTimeKind kind) : this(new DateTime(ticks, kind), false)
        {
        }

        public Period13DateTime(int year, int month, int day) : this(new DateTime(year, month, day), false)
        {
        }

        public Period13DateTime(int year, int month, int day, Calendar calendar) : this(new DateTime(year, month, day, calendar), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second) : this(new DateTime(year, month, day, hour, minute, second), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, Calendar calendar) : this(new DateTime(year, month, day, hour, minute, second, calendar), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, DateTimeKind kind) : this(new DateTime(year, month, day, hour, minute, second, kind), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, int millisecond) : this(new DateTime(year, month, day, hour, minute, second, millisecond), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, Calendar calendar) : this(new DateTime(year, month, day, hour, minute, second, millisecond, calendar), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, DateTimeKind kind) : this(new DateTime(year, month, day, hour, minute, second, millisecond, kind), false)
        {
        }

        public Period13DateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, Calendar calendar, DateTimeKind kind) : this(new DateTime(year, month, day, hour, minute, second, millisecond, calendar, kind), false)
        {
        }

        /// <summary>
        /// Subtracts the underlying DateTimes; the flags of both operands are ignored.
        /// </summary>
        public static TimeSpan operator -(Period13DateTime d1, Period13DateTime d2)
        {
            return d1.DateTimeValue.Subtract(d2.DateTimeValue);
        }

        /// <summary>
        /// The result keeps d's flag, like the + operator and the Add methods.
        /// </summary>
        public static Period13DateTime operator -(Period13DateTime d, TimeSpan t)
        {
            return new Period13DateTime(d.DateTimeValue.Subtract(t), d.IsPeriod13);
        }

        /// <summary>
        /// Goes through the static Equals, so values differ if either the date or the flag differs.
        /// </summary>
        public static bool operator !=(Period13DateTime d1, Period13DateTime d2)
        {
            return !Equals(d1, d2);
        }

        public static Period13DateTime operator +(Period13DateTime d, TimeSpan t)
        {
            return new Period13DateTime(d.DateTimeValue.Add(t), d.IsPeriod13);
        }

        /// <summary>
        /// Ordering ignores the flag. For example, flagged and unflagged values of the same instant
        /// are neither &lt; nor &gt; each other, yet == is false.
        /// </summary>
        public static bool operator <(Period13DateTime t1, Period13DateTime t2)
        {
            return t1.DateTimeValue < t2.DateTimeValue;
        }

        /// <summary>
        /// For that same pair, &lt;= and &gt;= are both true while == stays false.
        /// </summary>
        public static bool operator <=(Period13DateTime t1, Period13DateTime t2)
        {
            return t1.DateTimeValue <= t2.DateTimeValue;
        }

        public static bool operator ==(Period13DateTime d1, Period13DateTime d2)
        {
            return Equals(d1, d2);
        }

        public static bool operator >(Period13DateTime t1, Period13DateTime t2)
        {
            return t1.DateTimeValue > t2.DateTimeValue;
        }

        public static bool operator >=(Period13DateTime t1, Period13DateTime t2)
        {
            return t1.DateTimeValue >= t2.DateTimeValue;
        }

        /// <summary>
        /// Returns a plain DateTime at midnight, so the flag is dropped.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return this.DateTimeValue.Date;
            }
        }

        public int Day
        {
            get
            {
                return this.DateTimeValue.Day;
            }
        }

        public DayOfWeek DayOfWeek
        {
            get
            {
                return this.DateTimeValue.DayOfWeek;
            }
        }

        public int DayOfYear
        {
            get
            {
                return this.DateTimeValue.DayOfYear;
            }
        }

        public int Hour
        {
            get
            {
                return this.DateTimeValue.Hour;
            }
        }

        public DateTimeKind Kind
        {
            get
            {
                return this.DateTimeValue.Kind;
            }
        }

        public int Millisecond
        {
            get
            {
                return this.DateTimeValue.Millisecond;
            }
        }

        public int Minute
        {
            get
            {
                return this.DateTimeValue.Minute;
            }
        }

        public int Month
        {
            get
            {
                return this.DateTimeValue.Month;
            }
        }

        public int Second
        {
            get
            {
                return this.DateTimeValue.Second;
            }
        }

        public long Ticks
        {
            get
            {
                return this.DateTimeValue.Ticks;
            }
        }

        public TimeSpan TimeOfDay
        {
            get
            {
                return this.DateTimeValue.TimeOfDay;
            }
        }

        public int Year
        {
            get
            {
                return this.DateTimeValue.Year;
            }
        }

        /// <summary>
        /// Each Add method builds a new value from the shifted DateTime and this flag, leaving this
        /// instance unchanged.
        /// </summary>
        public Period13DateTime Add(TimeSpan value)
        {
            return new Period13DateTime(this.DateTimeValue.Add(value), this.IsPeriod13);
        }

        public Period13DateTime AddDays(double value)
        {
            return new Period13DateTime(this.DateTimeValue.AddDays(value), this.IsPeriod13);
        }

        public Period13DateTime AddHours(double value)
        {
            return new Period13DateTime(this.DateTimeValue.AddHours(value), this.IsPeriod13);
        }

        public Period13DateTime AddMilliseconds(double value)
        {
            return new Period13DateTime(this.DateTimeValue.AddMilliseconds(value), this.IsPeriod13);
        }

        public Period13DateTime AddMinutes(double value)
        {
            return new Period13DateTime(this.DateTimeValue.AddMinutes(value), this.IsPeriod13);
        }

        /// <summary>
        /// Follows DateTime month rules: a 31st plus one month lands on the last day of a shorter
        /// month, and the flag is kept.
        /// </summary>
        public Period13DateTime AddMonths(int months)
        {
            return new Period13DateTime(this.DateTimeValue.AddMonths(months), this.IsPeriod13);
        }

        public Period13DateTime AddSeconds(double value)
        {
            return new Period13DateTime(this.DateTimeValue.AddSeconds(value), this.IsPeriod13);
        }

        public Period13DateTime AddTicks(long value)
        {
            return new Period13DateTime(this.DateTimeValue.AddTicks(value), this.IsPeriod13);
        }

        public Period13DateTime AddYears(int value)
        {
            return new Period13DateTime(this.DateTimeValue.AddYears(value), this.IsPeriod13);
        }

        /// <summary>
        /// Compares only the DateTimes, so equal instants give 0 whatever their flags, which agrees
        /// with &lt; and &gt; but not with Equals.
        /// </summary>
        public static int Compare(Period13DateTime t1, Period13DateTime t2)
        {
            return DateTime.Compare(t1.DateTimeValue, t2.DateTimeValue);
        }

        public int CompareTo(Period13DateTime value)
        {
            return Compare(this, value);
        }

        /// <summary>
        /// Throws ArgumentException for null or any other type, including a plain boxed DateTime.
        /// </summary>
        public int CompareTo(object value)
        {
            if (value is Period13DateTime)
            {
                return Compare(this, (Period13DateTime)value);
            }

            throw new ArgumentException("value is not a Period13DateTime.");
        }

        public bool Equals(Period13DateTime value)
        {
            return Equals(this, value);
        }

        /// <summary>
        /// A boxed DateTime never matches; only a Period13DateTime with the same date and flag
        /// does.
        /// </summary>
        public override bool Equals(object value)
        {
            return value is Period13DateTime && Equals(this, (Period13DateTime)value);
        }

        /// <summary>
        /// DateTime == compares ticks only, so values that differ only in Kind still count as equal
        /// here.
        /// </summary>
        public static bool Equals(Period13DateTime t1, Period13DateTime t2)
        {
            if (t1.IsPeriod13 == t2.IsPeriod13 && t1.DateTimeValue == t2.DateTimeValue)
            {
                return true;
            }

            return false;
        }

        public string[] GetDateTimeFormats()
        {
            return this.DateTimeValue.GetDateTimeFormats();
        }

        public string[] GetDateTimeFormats(char format)
        {
            return this.DateTimeValue.GetDateTimeFormats(format);
        }

        public string[] GetDateTimeFormats(IFormatProvider provider)
        {
            return this.DateTimeValue.GetDateTimeFormats(provider);
        }

        public string[] GetDateTimeFormats(char format, IFormatProvider provider)
        {
            return this.DateTimeValue.GetDateTimeFormats(format, provider);
        }

        /// <summary>
        /// Hashes the date only. Values that differ only in the flag are unequal but share a hash,
        /// which is consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DateTimeValue.GetHashCode();
        }

        /// <summary>
        /// Reports TypeCode.DateTime, so code that goes by type code sees a plain DateTime.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return this.DateTimeValue.GetTypeCode();
        }

        public bool IsDaylightSavingTime()
        {
            return this.DateTimeValue.IsDaylightSavingTime();
        }

        /// <summary>
        /// An empty format with a null provider makes DateTime use its general format under the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            return this.ToString("", null);
        }

        public string ToString(IFormatProvider provider)
        {
            return this.ToString("", provider);
        }

        public string ToString(string format)
        {
            return this.ToString(format, null);
        }

        /// <summary>
        /// Formats the wrapped DateTime with the given format and provider, then puts '*' in front
        /// only when the flag is set.
        /// </summary>
        public string ToString(string format, IFormatProvider provider)
        {
            if (this.IsPeriod13)
            {
                return "*" + this.DateTimeValue.ToString(format, provider);
            }
            else
            {
                return this.DateTimeValue.ToString(format, provider);
            }
        }

        /// <summary>
        /// Uses the current culture (null provider) and DateTimeStyles.None.
        /// </summary>
        public static bool TryParse(string s, out Period13DateTime result)
        {
            return TryParse(s, null, DateTimeStyles.None, out result);
        }

        public static bool TryParse(string s, IFormatProvider provider, DateTimeStyles styles, out Period13DateTime result)
        {
            bool isPeriod13 = false;
            // Only one leading '*' is removed. A null string skips this check and reaches
            // DateTime.TryParse, which returns false for null.
            if (s != null && s.StartsWith("*"))
            {
                isPeriod13 = true;
                s = s.Substring(1);
            }
            var dateResult = DateTime.TryParse(s, provider, styles, out var dt);
            // The result is built even when parsing fails: it then wraps DateTime.MinValue and may
            // still be flagged. For example, "*abc" returns false with a flagged MinValue.
            result = new Period13DateTime(dt, isPeriod13);
            return dateResult;
        }


        #region Conversion

        /// <summary>
        /// The explicit interface form agrees with the public GetTypeCode.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return this.DateTimeValue.GetTypeCode();
        }

        /// <summary>
        /// Conversions to bool, char and numbers go to DateTime's IConvertible, which throws
        /// InvalidCastException for each of them.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToBoolean(provider);
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToByte(provider);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToChar(provider);
        }

        /// <summary>
        /// Returns the wrapped value, so the period 13 flag is lost.
        /// </summary>
        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToDateTime(provider);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToDecimal(provider);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToDouble(provider);
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToInt16(provider);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToInt32(provider);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToInt64(provider);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToSByte(provider);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToSingle(provider);
        }

        /// <summary>
        /// Unlike the other conversions, this uses this struct's own formatting, so a flagged value
        /// keeps its '*' prefix.
        /// </summary>
        string IConvertible.ToString(IFormatProvider provider)
        {
            return this.ToString(provider);
        }

        /// <summary>
        /// The conversion and its result are those of the plain DateTime; the flag is not carried
        /// over.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToType(conversionType, provider);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToUInt16(provider);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToUInt32(provider);
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return ((IConvertible)this.DateTimeValue).ToUInt64(provider);
        }
        #endregion
    }
}
