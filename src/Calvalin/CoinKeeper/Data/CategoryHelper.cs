using System;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// LimitAmount is the limit per month, the value that is synced; PeriodizedLimitAmount is the
    /// same limit for the configured period length, the value shown and compared. Only incomes
    /// and expenses are scaled: a goal's target is the same for any period length.
    /// </summary>
    public static class CategoryHelper
    {
        private const int MonthsInYear = 12;

        public static void SetPeriodizedLimitAmount(this Category category, decimal periodizedLimitAmount, DurationOfPeriodEnum durationOfPeriod)
        {
            category.PeriodizedLimitAmount = periodizedLimitAmount;
            category.LimitAmount = IsScaled(category)
                ? periodizedLimitAmount * PeriodsInYear(durationOfPeriod) / MonthsInYear
                : periodizedLimitAmount;
        }

        public static void SetLimitAmount(this Category category, decimal limitAmount, DurationOfPeriodEnum durationOfPeriod)
        {
            category.LimitAmount = limitAmount;
            category.PeriodizedLimitAmount = IsScaled(category)
                ? limitAmount * MonthsInYear / PeriodsInYear(durationOfPeriod)
                : limitAmount;
        }

        public static bool IsParentExists(this Category category)
        {
            return !string.IsNullOrEmpty(category.ParentUid);
        }

        private static bool IsScaled(Category category)
        {
            return category.CategoryType == CategoryTypesEnum.Income || category.CategoryType == CategoryTypesEnum.Expense;
        }

        /// <summary>
        /// A year has 52 weeks here.
        /// </summary>
        private static int PeriodsInYear(DurationOfPeriodEnum durationOfPeriod)
        {
            switch (durationOfPeriod)
            {
                case DurationOfPeriodEnum.Week:
                    return 52;
                case DurationOfPeriodEnum.TwoWeeks:
                    return 26;
                case DurationOfPeriodEnum.FourWeeks:
                    return 13;
                case DurationOfPeriodEnum.Month:
                    return MonthsInYear;
                case DurationOfPeriodEnum.Quarter:
                    return 4;
                case DurationOfPeriodEnum.Year:
                    return 1;
                default:
                    throw new ArgumentException("Unknown period length: " + durationOfPeriod, "durationOfPeriod");
            }
        }
    }
}
