namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// What a transaction moves, by the kinds of its source and destination. Stored as numbers;
    /// the older names are aliases of the same number.
    /// </summary>
    public enum TransactionTypesEnum
    {
        // income to account
        Income = 0,
        // account to expense
        Expense = 1,
        // account to goal
        SavingFromAccount = 2,
        // account to account
        TransferBetweenAccounts = 3,
        // income to goal
        Saving = 4,
        // goal to account
        ReturnFromGoalToAccount = 5,
        // goal to expense
        ReturnFromGoal = 6,
        // goal to goal
        TransferBetweenGoals = 7,
        // virtual correction without a source
        BalanceCorrectionIn = 8,
        // virtual correction with a source
        BalanceCorrectionOut = 9,
        VirtualExpenseGoalTransaction = 10,
        VirtualIncomeGoalTransaction = 11,

        Expence = Expense,
        Limit = SavingFromAccount,
        Transfer = TransferBetweenAccounts,
        LimitIncome = Saving,
        LimitReset = ReturnFromGoalToAccount,
        LimitExpence = ReturnFromGoal,
        LimitTransfer = TransferBetweenGoals,
    }
}
