/*
 * An amount whose decimal Value can be set, and which is also formattable and comparable.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIMutableAmount : IUIAmount, IFormattable, IComparable
    {
        decimal Value { get; set; }
    }
}
