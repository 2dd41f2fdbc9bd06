/*
 * Which filtered list of accounts to show. Unknown is first at zero and the rest are numbered by
 * declaration order, so reordering members changes their values.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum AccountListType
    {
        Unknown,
        CombinedAccount,
        PostableAccount,
        ElectronicPayments,
        BankAccountCustomReceipts,
        DetailedAccounts,
        TransferMoney,
        BankRegister,
        PrintCheques,
        BankAndDepositAdjustments,
        ReconcileAccounts,
        DetailedAccountsExcludingCurrentYearEarnings,
        Banking,
        CreditCards,
        MatchedTransactions,
        EquityHeader,
        EquityDetail,
        BankingGainOrLoss
    }
}
