/*
 * Five form kinds numbered 0 to 4 in declaration order, with Sales as the default value.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public enum TaxInclusiveFormType
	{
		Sales,
		Purchases,
		RecordJournal,
		SpendMoney,
		ReceiveMoney
	}
}
