/*
 * Holds the English strings the logic shows or writes, each as a readonly instance field, and
 * resolves which language and cultures are in use. Init only records the language code, and the
 * culture is looked up again on every call to GetCurrentCultureInfo, so a later Init changes
 * Language and the month-name culture together. Decimal separators always follow the device's
 * culture, whatever language is chosen.
 */
using System.Globalization;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// The strings the logic shows or writes, in English, and the language and cultures in use.
    /// Current is ready from the start, so services built before Init already get its strings.
    /// </summary>
    public class Text
    {
        /// <summary>
        /// Marker value meaning that no language is chosen; Init stores it for a null or empty
        /// code.
        /// </summary>
        private const string DefaultLanguage = "default";

        /// <summary>
        /// Starts at the marker, so before Init every culture lookup yields the device's culture.
        /// </summary>
        private static string _applicationLanguage = DefaultLanguage;

        /// <summary>
        /// A static constructor runs before the first use of any static member of Text, so Current
        /// is set even when Init is never called.
        /// </summary>
        static Text()
        {
            Current = new Text();
        }

        /// <summary>
        /// The setter is private and only the static constructor assigns it, so every reader gets
        /// the same instance.
        /// </summary>
        public static Text Current { get; private set; }

        /// <summary>
        /// "default" (or nothing) means the device's language. Icon availability is checked
        /// against the setting where icons are shown, so the flag is not kept here.
        /// </summary>
        public static void Init(string applicationLanguage, bool additionalIconsAvailable)
        {
            _applicationLanguage = string.IsNullOrEmpty(applicationLanguage) ? DefaultLanguage : applicationLanguage;
        }

        /// <summary>
        /// The two-letter code of the chosen language, or of the device's when none is chosen;
        /// English when the device has no language.
        /// </summary>
        public static string Language
        {
            get
            {
                var culture = GetCurrentCultureInfo();
                // An empty Name is the invariant culture, which has no language of its own.
                // Otherwise a culture such as de-AT gives de.
                return culture.Name.Length == 0 ? "en" : culture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// The device's culture, whose decimal separator the user types.
        /// </summary>
        public static CultureInfo CurrentCultureForSeparators
        {
            // Init does not affect this. A user who chose English on a German device still types a
            // comma as the separator.
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// The culture of the chosen language, for month names; the device's when none is chosen
        /// or the code is unknown.
        /// </summary>
        public static CultureInfo GetCurrentCultureInfo()
        {
            // The code is compared against the marker, so a stored "default" and an empty code
            // both mean the device's language.
            if (_applicationLanguage != DefaultLanguage)
            {
                try
                {
                    // GetCultureInfo throws CultureNotFoundException for a name the platform does
                    // not know. The catch then falls through to the device's culture instead of
                    // failing.
                    return CultureInfo.GetCultureInfo(_applicationLanguage);
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return CultureInfo.CurrentCulture;
        }

        // Currency names
        public readonly string AED = "UAE Dirham";
        /// <summary>
        /// ARS, like every field in this block, is named by its ISO 4217 currency code and holds
        /// the currency's English name.
        /// </summary>
        public readonly string ARS = "Argentine Peso";
        public readonly string AUD = "Australian Dollar";
        public readonly string AZN = "Azerbaijani Manat";
        public readonly string BDT = "Bangladeshi Taka";
        public readonly string BGN = "Bulgarian Lev";
        public readonly string BHD = "Bahraini Dinar";
        public readonly string BMD = "Bermudian Dollar";
        public readonly string BRL = "Brazilian Real";
        public readonly string BYR = "Belarusian Ruble";
        public readonly string CAD = "Canadian Dollar";
        public readonly string CHF = "Swiss Franc";
        public readonly string CLP = "Chilean Peso";
        public readonly string CNY = "Chinese Yuan";
        public readonly string COP = "Colombian Peso";
        public readonly string CRC = "Costa Rican Colon";
        public readonly string CZK = "Czech Koruna";
        public readonly string DKK = "Danish Krone";
        public readonly string EGP = "Egyptian Pound";
        public readonly string EUR = "Euro";
        public readonly string GBP = "British Pound";
        public readonly string GEL = "Georgian Lari";
        public readonly string GTQ = "Guatemalan Quetzal";
        public readonly string HKD = "Hong Kong Dollar";
        public readonly string HRK = "Croatian Kuna";
        public readonly string HUF = "Hungarian Forint";
        public readonly string IDR = "Indonesian Rupiah";
        public readonly string ILS = "Israeli Shekel";
        public readonly string INR = "Indian Rupee";
        public readonly string JMD = "Jamaican Dollar";
        public readonly string JPY = "Japanese Yen";
        public readonly string KRW = "South Korean Won";
        public readonly string KWD = "Kuwaiti Dinar";
        public readonly string KZT = "Kazakhstani Tenge";
        public readonly string LTL = "Lithuanian Litas";
        public readonly string LVL = "Latvian Lats";
        public readonly string MDL = "Moldovan Leu";
        public readonly string MXN = "Mexican Peso";
        public readonly string MYR = "Malaysian Ringgit";
        public readonly string NOK = "Norwegian Krone";
        public readonly string NPR = "Nepalese Rupee";
        public readonly string NZD = "New Zealand Dollar";
        public readonly string PEN = "Peruvian Sol";
        public readonly string PHP = "Philippine Peso";
        public readonly string PLN = "Polish Zloty";
        public readonly string PYG = "Paraguayan Guarani";
        public readonly string RON = "Romanian Leu";
        public readonly string RUB = "Russian Ruble";
        public readonly string SAR = "Saudi Riyal";
        public readonly string SEK = "Swedish Krona";
        public readonly string SGD = "Singapore Dollar";
        public readonly string THB = "Thai Baht";
        public readonly string TRY = "Turkish Lira";
        public readonly string TWD = "New Taiwan Dollar";
        public readonly string UAH = "Ukrainian Hryvnia";
        public readonly string USD = "US Dollar";
        public readonly string VEF = "Venezuelan Bolivar";
        public readonly string VND = "Vietnamese Dong";
        public readonly string ZAR = "South African Rand";

        // Default category names
        public readonly string Salary = "Salary";
        /// <summary>
        /// Groceries and the names around it are the English names given to the default categories.
        /// </summary>
        public readonly string Groceries = "Groceries";
        public readonly string Restaurants = "Restaurants";
        public readonly string House = "House";
        public readonly string Clothes = "Clothes";
        public readonly string Travel = "Travel";
        public readonly string Fuel = "Fuel";
        public readonly string Health = "Health";
        public readonly string Entertainment = "Entertainment";
        public readonly string Insurance = "Insurance";
        public readonly string Taxes = "Taxes";
        public readonly string Misc = "Misc";
        public readonly string Transport = "Transport";

        // Quick-start budget
        public readonly string RecommendedBudgetCreated = "Recommended budget created";
        /// <summary>
        /// Paired with RecommendedBudgetCreated above, giving one message for each outcome of
        /// creating the quick-start budget.
        /// </summary>
        public readonly string RecommendedBudgetNotCreated = "No recommended budget was created";

        // Input checks
        public readonly string NoName = "Enter a name";
        /// <summary>
        /// These messages say why an entered name or amount was rejected; ArithmeticOverflow covers
        /// an amount too large to hold.
        /// </summary>
        public readonly string WrongAmount = "The amount is not valid";
        public readonly string NegativeAmount = "The amount cannot be negative";
        public readonly string EnterAmount = "Enter an amount";
        public readonly string ArithmeticOverflow = "The amount is too large";

        // Server replies
        public readonly string NoInternetConnection = "No Internet connection";
        /// <summary>
        /// Messages for the server's replies and for failing to reach it, one for each case.
        /// </summary>
        public readonly string ServerError = "Server error. Please try again later";
        public readonly string WrongCredential = "Wrong e-mail or password";
        public readonly string IncompatibleVersion = "This version of the app is out of date. Please update it";
        public readonly string EmailAlreadyInUse = "This e-mail is already in use";
        public readonly string EmailNotExists = "No account uses this e-mail";
        public readonly string DevicesLimitExceeded = "Too many devices use this account";

        // History ({0} is a category name; {0} / {1} are parent and subcategory)
        public readonly string TransactionHistoryFrom = "From {0}";
        /// <summary>
        /// These are format strings: string.Format with "Salary" turns the field above into "From
        /// Salary" and this one into "To Salary".
        /// </summary>
        public readonly string TransactionHistoryTo = "To {0}";
        /// <summary>
        /// {0} is the parent and {1} the subcategory, so House and Fuel give "House / Fuel".
        /// </summary>
        public readonly string SubcategoryRepresentation = "{0} / {1}";
        public readonly string SubcategoryFromToSeparator = ", ";

        // Statistics
        public readonly string NoSubcategory = "No subcategory";
        /// <summary>
        /// Labels for the forecast length options, from one month up to three years.
        /// </summary>
        public readonly string BarForecastOptions_1_Month = "1 month";
        public readonly string BarForecastOptions_3_Month = "3 months";
        public readonly string BarForecastOptions_6_Month = "6 months";
        public readonly string BarForecastOptions_1_Year = "1 year";
        public readonly string BarForecastOptions_1_5_Year = "1.5 years";
        public readonly string BarForecastOptions_2_Year = "2 years";
        public readonly string BarForecastOptions_3_Year = "3 years";

        // Export
        public readonly string ExportProgress = "Exporting data...";
        /// <summary>
        /// Subject and body text of the mail that carries the exported CSV file.
        /// </summary>
        public readonly string ExportMailSubject = "Exported transactions";
        public readonly string ExportMailMessage = "The exported transactions are attached as a CSV file.";
        /// <summary>
        /// ExportData, holding "Date", and the fields down to ExportStatus read as headings of the
        /// exported data.
        /// </summary>
        public readonly string ExportData = "Date";
        public readonly string ExportType = "Type";
        public readonly string ExportFrom = "From";
        public readonly string ExportTo = "To";
        public readonly string ExportAmount = "Amount";
        public readonly string ExportCurrency = "Currency";
        public readonly string ExportAmountConverted = "Amount converted";
        public readonly string ExportCurrencyOfConvertion = "Currency of conversion";
        public readonly string ExportRecurring = "Recurring";
        public readonly string ExportNote = "Note";
        public readonly string ExportName = "Name";
        public readonly string ExportCurrentBudget = "Current budget";
        public readonly string ExportReceivedToDate = "Received to date";
        public readonly string ExportIcon = "Icon";
        public readonly string ExportCurrentAmount = "Current amount";
        public readonly string ExportStatus = "Status";
        /// <summary>
        /// ExportTransfer, ExportExpense, ExportSaving and ExportIncome read as the kinds of
        /// transaction a row can be.
        /// </summary>
        public readonly string ExportTransfer = "Transfer";
        public readonly string ExportExpense = "Expense";
        public readonly string ExportSaving = "Saving";
        public readonly string ExportIncome = "Income";
        /// <summary>
        /// ExportClosed, ExportReached and ExportOpen read as the values under the Status heading.
        /// </summary>
        public readonly string ExportClosed = "Closed";
        public readonly string ExportReached = "Reached";
        public readonly string ExportOpen = "Open";

        // Recurrence
        public readonly string None = "None";
        public readonly string Daily = "Daily";
        public readonly string Weekly = "Weekly";
        /// <summary>
        /// The text matches the twice-a-month meaning that RecuringTypesEnum gives Biweekly, not
        /// every two weeks.
        /// </summary>
        public readonly string BiWeekly = "Twice a month";
        public readonly string OnceInFourWeeks = "Every four weeks";
        public readonly string Monthly = "Monthly";
        public readonly string Quarterly = "Quarterly";
        /// <summary>
        /// The field names here follow the RecuringTypesEnum names and aliases, except for this
        /// one, whose enum counterparts are Yearly and Annual.
        /// </summary>
        public readonly string Annualy = "Annually";
    }
}
