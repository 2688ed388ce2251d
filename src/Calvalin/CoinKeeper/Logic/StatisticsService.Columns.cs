/*
 * Builds the statistics results for income against expense, incomes, expenses, closed goals and
 * monthly net income. Each public method calls LoadStatistics with one _statisticsManager query,
 * copies the loaded values into a new result object and sets its averages through GetAverage over
 * that same loaded collection. Only net income passes true for both LoadStatistics flags, and only
 * it can append forecast months from GetNetIncomeForecast in place of the loaded future months.
 */
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic.ColumnStats;

namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Column statistics over all categories of a kind, and net income by calendar month.
    /// </summary>
    public partial class StatisticsService
    {
        public IncomeExpenseStatistics GetIncomeExpenseStatistics()
        {
            // Each TwoValueStatistics item carries two numbers; the averages below read ValueOne
            // as income and ValueTwo as expense.
            var statistics = LoadStatistics<TwoValueStatistics>(_statisticsManager.GetIncomeExpenseStatistics, false, false);

            IncomeExpenseStatistics result = new IncomeExpenseStatistics();
            result.Values = statistics.GetAll().ToList();
            result.AverageIncome = GetAverage(statistics, item => item.ValueOne);
            result.AverageExpense = GetAverage(statistics, item => item.ValueTwo);

            return result;
        }

        public IncomeStatistics GetAllIncomesStatistics()
        {
            var statistics = LoadStatistics<OneValueStatistics>(_statisticsManager.GetAllIncomesStatistics, false, false);

            IncomeStatistics result = new IncomeStatistics();
            result.Values = statistics.GetAll().ToList();
            result.Average = GetAverage(statistics, item => item.Value);

            return result;
        }

        public ExpenseStatistics GetAllExpensesStatistics()
        {
            var statistics = LoadStatistics<OneValueStatistics>(_statisticsManager.GetAllExpensesStatistics, false, false);

            ExpenseStatistics result = new ExpenseStatistics();
            result.Values = statistics.GetAll().ToList();
            result.Average = GetAverage(statistics, item => item.Value);

            return result;
        }

        public GoalStatistics GetAllClosedGoalsStatistics()
        {
            var statistics = LoadStatistics<OneValueStatistics>(_statisticsManager.GetAllClosedGoalsStatistics, false, false);

            GoalStatistics result = new GoalStatistics();
            // Goal values pass through CreateGoalsStatisticsFrom instead of a plain list copy,
            // while the savings average is still taken from the raw loaded values.
            result.Values = CreateGoalsStatisticsFrom(statistics.GetAll());
            result.AverageMonthlySavings = GetAverage(statistics, item => item.Value);

            return result;
        }

        /// <summary>
        /// One value per calendar month, empty months included. With a forecast, the future months
        /// are replaced by forecast months that follow the last past month; without one they are
        /// kept. Every call builds new objects, because net worth rewrites them in place.
        /// </summary>
        public NetIncomeStatistics GetNetIncomeStatistics(ForecastLength forecastBasis, ForecastLength forecastLength)
        {
            var statistics = LoadStatistics<OneValueStatistics>(_statisticsManager.GetNetIncomeStatistics, true, true);

            // The three loaded groups are joined in this order, and forecast or future months are
            // then appended after the last one.
            List<OneValueStatistics> values = statistics.FirstPeriodNonFullStats
                .Concat(statistics.FullStats)
                .Concat(statistics.LastPeriodNonFullStats)
                .ToList();

            int basisMonths = forecastBasis.ToMonths();
            // A forecast needs a basis of at least one month, a length other than None, and no
            // more basis months than the past list holds; for example, a six-month basis over four
            // months of data takes the else branch and keeps FutureStats.
            if (basisMonths > 0 && forecastLength != ForecastLength.None && basisMonths <= values.Count)
            {
                values.AddRange(GetNetIncomeForecast(values, forecastBasis, forecastLength));
            }
            else
            {
                values.AddRange(statistics.FutureStats);
            }

            NetIncomeStatistics result = new NetIncomeStatistics();
            result.Values = values;
            // The average comes from the loaded statistics, not from the returned list, so
            // appended forecast months leave it unchanged.
            result.Average = GetAverage(statistics, item => item.Value);

            return result;
        }
    }
}
