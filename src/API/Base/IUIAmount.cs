/*
 * Formattable, comparable amount holding a decimal value and its local-currency value. When the
 * amount is foreign, it also gives the foreign currency, the exchange rate and the foreign value,
 * all nullable where they may be missing.
 */
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIAmount : IFormattable, IComparable
    {
        ICurrencyFormat LocalCurrencyFormat { get; }
        IUICurrency ForeignCurrency { get; }
        decimal? CurrencyExchangeRate { get; }
        decimal Value { get; }
        decimal ValueInLocalCurrency { get; }
        decimal? ValueInForeignCurrency { get; }
        bool IsValueForeign { get; }
        string ToString();
    }
}
