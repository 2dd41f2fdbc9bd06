/*
 * A currency shown in the UI, holding an exchange rate plus separate manual and retrieved rates,
 * each with a read-only last-updated time.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUICurrency
    {
        int Id { get; }
        string Code { get; set; }
        string Name { get; set; }
        decimal ExchangeRate { get; set; }
        decimal ManualExchangeRate { get; set; }
        decimal RetrievedExchangeRate { get; set; }
        DateTime ManualExchangeRateLastUpdated { get; }
        DateTime RetrievedExchangeRateLastUpdated { get; }
    }
}
