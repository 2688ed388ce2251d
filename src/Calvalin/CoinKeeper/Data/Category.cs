using System;
using SQLite;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// A row of the Category table: an income, account, expense (or subcategory) or goal.
    /// Property names equal the column names. Two objects with the same Uid are equal.
    /// </summary>
    public class Category
    {
        [PrimaryKey]
        public string Uid { get; set; }

        public string ParentUid { get; set; }

        public string Name { get; set; }

        public CategoryTypesEnum CategoryType { get; set; }

        public string Icon { get; set; }

        public int Order { get; set; }

        public string CurrencyId { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime GoalClosedDate { get; set; }

        public bool GoalClosed { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// The limit per month, as synced.
        /// </summary>
        public decimal LimitAmount { get; set; }

        /// <summary>
        /// The limit for the configured period length; set it through CategoryHelper.
        /// </summary>
        public decimal PeriodizedLimitAmount { get; set; }

        public long CreatedTimestamp { get; set; }

        public long Timestamp { get; set; }

        public bool Deleted { get; set; }

        public bool DeletedWithTransactions { get; set; }

        public static void ValidateNotNull(Category category)
        {
            if (category == null)
            {
                throw new ArgumentNullException("category");
            }
        }

        public static void ValidateNotEmptyUid(Category category)
        {
            if (string.IsNullOrEmpty(category.Uid))
            {
                throw new ArgumentException("Category has no uid", "category");
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as Category;
            return other != null && other.Uid == Uid;
        }

        public override int GetHashCode()
        {
            return Uid == null ? 0 : Uid.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("[Category: Uid={0}, ParentUid={1}, Name={2}, CategoryType={3}, CurrencyId={4}, Amount={5}, LimitAmount={6}, PeriodizedLimitAmount={7}, GoalClosed={8}, Deleted={9}]",
                Uid, ParentUid, Name, CategoryType, CurrencyId, Amount, LimitAmount, PeriodizedLimitAmount, GoalClosed, Deleted);
        }
    }
}
