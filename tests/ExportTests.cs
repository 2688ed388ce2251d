/*
 * Tests CSV export in two ways: through the export controller's asynchronous path, which writes a
 * file and opens a mail, and through ExportService directly for transaction and category tables.
 * The constructor creates an income source, an account whose name holds quotes and a comma, and an
 * expense with one subcategory. The expected output shows the format's rules: every field is
 * double-quoted, embedded quotes are doubled, rows end with "\n" except the last, and a
 * subcategory is named "Parent/Child". Book always passes "r" as the recurring uid and lets each
 * test set the type, recurrence and note.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class ExportTests
    {
        private readonly LogicI _logic = TestLogic.Started();
        /// <summary>
        /// This separate ExportService sees the data written through _logic, as the expected CSVs
        /// show.
        /// </summary>
        private readonly ExportService _export = new ExportService(new ExportManager(new DbManager()));
        private readonly Category _salary;
        private readonly Category _cash;
        private readonly Category _food;
        private readonly Category _lunch;

        public ExportTests()
        {
            // The last two numbers surface in the CSVs as the account's current amount (250 here)
            // and the category's budget (500 for Salary, 300 for Food).
            _salary = _logic.CategoryService.Create("Salary", CategoryTypesEnum.Income, "job", "USD", 0, 500);
            _cash = _logic.CategoryService.Create("My \"cash\", main", CategoryTypesEnum.Account, "wallet", "EUR", 250, 0);
            _food = _logic.CategoryService.Create("Food", CategoryTypesEnum.Expense, "fork", "USD", 0, 300);
            _lunch = _logic.CategoryService.CreateSubcategory("Lunch", _food.Uid);
        }

        private void Book(Category source, Category destination, decimal sourceAmount, decimal destinationAmount, DateTime date,
            TransactionTypesEnum type = TransactionTypesEnum.Expense, RecuringTypesEnum recurrence = RecuringTypesEnum.None, string note = null)
        {
            _logic.TransactionService.Create(source.Uid, destination.Uid, sourceAmount, destinationAmount, sourceAmount, note, date,
                type, recurrence, "r");
        }

        /// <summary>
        /// Show sets the event, which is the test's only signal that the asynchronous export has
        /// finished; Finished is never raised.
        /// </summary>
        private class MailSender : IMailSender
        {
            public readonly ManualResetEventSlim Shown = new ManualResetEventSlim();

            public event Action Finished;

            public string Subject { get; set; }
            public string Message { get; set; }
            public string Attachment { get; set; }
            public string Recipients { get; set; }

            public void Show()
            {
                Shown.Set();
            }
        }

        [Fact]
        public void ExportWritesTheFilteredCsvAndOpensTheMailWithItAttached()
        {
            var day = DateTime.Today.AddDays(-2);
            Book(_salary, _cash, 100, 90, day.AddDays(-1), TransactionTypesEnum.Income);
            Book(_cash, _lunch, 12, 12, day, note: "soup");
            var mail = new MailSender();
            var events = new List<string>();
            string completed = null;
            _logic.ExportController.ShowProgress += text => events.Add("show " + text);
            _logic.ExportController.HideProgress += () => events.Add("hide");
            _logic.ExportController.ExportToCSVCompleted += path => completed = path;
            _logic.ExportController.MailSender = mail;

            // The filter is one day, inclusive on both ends, plus the Cash account. Only the lunch
            // expense qualifies, since the income falls on the day before.
            _logic.ExportController.GetCSVExportAsync(new DateInterval(day, true, day, true), new List<Category> { _cash });

            Assert.True(mail.Shown.Wait(TimeSpan.FromSeconds(10)));
            // The file goes to TestLogic.Documents and is named from today's date, not from the
            // filtered range.
            var file = Path.Combine(TestLogic.Documents, string.Format("transactions_{0:yyyy-MM-dd}.csv", DateTime.Now));
            // Progress is shown exactly once and hidden exactly once, in that order.
            Assert.Equal(new[] { "show " + Text.Current.ExportProgress, "hide" }, events);
            Assert.Equal(file, completed);
            Assert.Equal(file, mail.Attachment);
            Assert.Equal(Text.Current.ExportMailSubject, mail.Subject);
            Assert.Equal(Text.Current.ExportMailMessage, mail.Message);
            // The source amount 12 is in Cash's currency EUR, and the converted 12 is in Food's
            // currency USD. The destination is written as parent/child even though the booking
            // went straight to Lunch.
            Assert.Equal(
                "\"Date\",\"Type\",\"From\",\"To\",\"Amount\",\"Currency\",\"Amount converted\",\"Currency of conversion\",\"Recurring\",\"Note\"\n" +
                "\"" + day.ToShortDateString() + "\",\"Expense\",\"My \"\"cash\"\", main\",\"Food/Lunch\",\"12\",\"EUR\",\"12\",\"USD\",\"None\",\"soup\"",
                File.ReadAllText(file));
        }

        [Fact]
        public void TransactionRowsLabelTypesAndRecurrencesAndEscapeQuotes()
        {
            var car = _logic.CategoryService.Create("Car", CategoryTypesEnum.Goal, "car", "USD", 0, 1000);
            var day = DateTime.Today.AddDays(-10);
            Book(_salary, _cash, 100, 90, day, TransactionTypesEnum.Income, RecuringTypesEnum.Monthly, "say \"hi\"");
            Book(_cash, _food, 5, 6, day.AddDays(1), TransactionTypesEnum.Expense, RecuringTypesEnum.Annual);
            Book(_cash, car, 7, 8, day.AddDays(2), TransactionTypesEnum.SavingFromAccount, RecuringTypesEnum.Biweekly);
            Book(car, _cash, 1, 1, day.AddDays(3), TransactionTypesEnum.ReturnFromGoalToAccount, RecuringTypesEnum.FourWeeks);
            Book(_salary, car, 2, 2, day.AddDays(4), TransactionTypesEnum.Saving, RecuringTypesEnum.Quarterly);
            Book(car, _food, 3, 3, day.AddDays(5), TransactionTypesEnum.ReturnFromGoal, RecuringTypesEnum.Daily);
            Book(_cash, _cash, 4, 4, day.AddDays(6), TransactionTypesEnum.BalanceCorrectionOut, RecuringTypesEnum.Weekly);

            // Passing null for both arguments applies no filter, so the header plus all seven
            // bookings give eight lines.
            var lines = _export.TransactionsToCSV(null, null).Split('\n');

            Assert.Equal(8, lines.Length);
            // Here the amount is in Salary's USD and the converted 90 in Cash's EUR, the reverse
            // of the first test's direction. The note's quotes are doubled.
            Assert.Equal("\"" + day.ToShortDateString() + "\",\"Income\",\"Salary\",\"My \"\"cash\"\", main\",\"100\",\"USD\",\"90\",\"EUR\",\"Monthly\",\"say \"\"hi\"\"\"", lines[1]);
            // Type and recurrence are read as the second and second-to-last fields, because the
            // account name's comma adds an extra split. The mapping is Annual to "Annually", a
            // SavingFromAccount booking to "Expense", Biweekly to "Twice a month",
            // ReturnFromGoalToAccount to "Transfer", ReturnFromGoal to "Saving" and
            // BalanceCorrectionOut to an empty type.
            Assert.Equal(
                new[] { "Expense|Annually", "Expense|Twice a month", "Transfer|Every four weeks", "Saving|Quarterly", "Saving|Daily", "|Weekly" },
                lines.Skip(2).Select(line => line.Split(',')).Select(c => c[1].Trim('"') + "|" + c[c.Length - 2].Trim('"')));
        }

        [Fact]
        public void CategoryCsvsSumTheHistoryUpToTodayAndGiveGoalStatus()
        {
            var open = _logic.CategoryService.Create("Open", CategoryTypesEnum.Goal, "g", "USD", 0, 100);
            var reached = _logic.CategoryService.Create("Reached", CategoryTypesEnum.Goal, "g", "USD", 0, 50);
            var closed = _logic.CategoryService.Create("Closed", CategoryTypesEnum.Goal, "g", "USD", 0, 100);
            var gone = _logic.CategoryService.Create("Gone", CategoryTypesEnum.Expense, "x", "USD", 0, 0);
            // The deleted category Gone must not appear in the expense CSV.
            _logic.CategoryService.Delete(gone.Uid, false);
            _logic.CategoryService.CloseGoal(closed.Uid);
            var day = DateTime.Today.AddDays(-1);
            Book(_salary, _cash, 100, 90, day, TransactionTypesEnum.Income);
            // This income is dated tomorrow, so "Received to date" for Salary stays at 100.
            Book(_salary, _cash, 1000, 900, DateTime.Today.AddDays(1), TransactionTypesEnum.Income);
            // Food's received figure is 6, the destination amount, not the source 5.
            Book(_cash, _food, 5, 6, day);
            // Lunch gets its own row with budget 0, an empty icon and USD.
            Book(_cash, _lunch, 7, 8, day);
            Book(_cash, open, 60, 60, day, TransactionTypesEnum.SavingFromAccount);
            Book(_cash, reached, 50, 50, day, TransactionTypesEnum.SavingFromAccount);

            // Cash's current amount stays 250 in its row despite the bookings above, so the
            // account CSV reports the amount given at creation.
            Assert.Equal("\"Name\",\"Current budget\",\"Received to date\",\"Icon\",\"Currency\"\n" +
                "\"Salary\",\"500\",\"100\",\"job\",\"USD\"", _export.IncomeSourcesToCSV());
            Assert.Equal("\"Name\",\"Current amount\",\"Icon\",\"Currency\"\n" +
                "\"My \"\"cash\"\", main\",\"250\",\"wallet\",\"EUR\"", _export.AccountsToCSV());
            Assert.Equal("\"Name\",\"Current budget\",\"Received to date\",\"Icon\",\"Currency\"\n" +
                "\"Food\",\"300\",\"6\",\"fork\",\"USD\"\n\"Food/Lunch\",\"0\",\"8\",\"\",\"USD\"", _export.ExpenseToCSV());
            // Open has 60 of 100, Reached has 50 of 50 and Closed was closed with nothing saved.
            // That yields the statuses Open, Reached and Closed.
            Assert.Equal("\"Name\",\"Current budget\",\"Received to date\",\"Icon\",\"Currency\",\"Status\"\n" +
                "\"Open\",\"100\",\"60\",\"g\",\"USD\",\"Open\"\n\"Reached\",\"50\",\"50\",\"g\",\"USD\",\"Reached\"\n" +
                "\"Closed\",\"100\",\"0\",\"g\",\"USD\",\"Closed\"", _export.GoalsToCSV());
        }
    }
}
