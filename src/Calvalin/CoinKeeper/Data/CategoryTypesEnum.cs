namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// The four kinds of category, stored as numbers in the database and in sync messages. The
    /// older names of each kind are aliases of the same number.
    /// </summary>
    public enum CategoryTypesEnum
    {
        Income = 0,
        Account = 1,
        Expense = 2,
        Goal = 3,

        Profit = Income,
        IncomeSource = Income,
        Balance = Account,
        Expence = Expense,
        Category = Expense,
        Limit = Goal,
    }
}
