/*
 * Maps default category names to icon ids and sorts icon ids into general and additional. The
 * names are read from Text.Current on every access, and each property builds a new collection on
 * each get, so the maps follow a language change at once. IsGeneralIcon rebuilds both dictionaries
 * on every call. The icon ids themselves are fixed strings and are not translated.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Default category names in the current language (Text.Current) and the icon ids that go
    /// with them. General icons are always available; additional icons only when the user has
    /// them.
    /// </summary>
    public static class CategoryNames
    {
        private const string DefaultIncomeIcon = "income";
        private const string DefaultAccountIcon = "account";
        private const string DefaultExpenseIcon = "expense";
        private const string DefaultGoalIcon = "goal";

        /// <summary>
        /// Checked only by IsAdditionalIcon; none of these ids is also a general icon.
        /// </summary>
        private static readonly string[] AdditionalIcons =
        {
            "gift", "pets", "kids", "education", "sport", "beauty", "phone", "internet", "car", "music",
        };

        public static IList<string> IncomeNames
        {
            // A new one-item array on each get, so callers never share or change a common list.
            get { return new[] { Text.Current.Salary }; }
        }

        public static IDictionary<string, string> IncomeIcons
        {
            get
            {
                // Keyed by the translated name, so a lookup finds only names in the current
                // language.
                return new Dictionary<string, string>
                {
                    { Text.Current.Salary, "salary" },
                };
            }
        }

        public static IDictionary<string, string> ExpenseIcons
        {
            get
            {
                var text = Text.Current;
                // The initializer adds each pair with Add, so if two of these names translate to
                // the same text in some language, this getter throws ArgumentException.
                return new Dictionary<string, string>
                {
                    { text.Groceries, "groceries" },
                    { text.Restaurants, "restaurants" },
                    { text.House, "house" },
                    { text.Clothes, "clothes" },
                    { text.Travel, "travel" },
                    { text.Fuel, "fuel" },
                    { text.Health, "health" },
                    { text.Entertainment, "entertainment" },
                    { text.Insurance, "insurance" },
                    { text.Taxes, "taxes" },
                    { text.Misc, "misc" },
                    { text.Transport, "transport" },
                };
            }
        }

        public static string GetDefaultIcon(CategoryTypesEnum categoryType)
        {
            switch (categoryType)
            {
                case CategoryTypesEnum.Income:
                    return DefaultIncomeIcon;
                case CategoryTypesEnum.Account:
                    return DefaultAccountIcon;
                case CategoryTypesEnum.Expense:
                    return DefaultExpenseIcon;
                default:
                    // Goal, and any number outside the named kinds, both get the goal icon.
                    return DefaultGoalIcon;
            }
        }

        public static bool IsGeneralIcon(string icon)
        {
            // Compares against the icon ids, the dictionary values, never against the names.
            return icon == DefaultIncomeIcon || icon == DefaultAccountIcon || icon == DefaultExpenseIcon || icon == DefaultGoalIcon
                || IncomeIcons.Values.Contains(icon) || ExpenseIcons.Values.Contains(icon);
        }

        public static bool IsAdditionalIcon(string icon)
        {
            // An exact, case-sensitive match.
            return AdditionalIcons.Contains(icon);
        }
    }
}
