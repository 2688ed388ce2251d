/*
 * Manages recurring transaction templates. It checks arguments, passes storage to the recurring
 * repository, and after each create, update or delete it asks the notification service to refresh
 * recurring notifications. Create relies on the two date helpers. PeriodCountsBetween counts how
 * many whole periods of the chosen recurrence fit between the start date and today. AddPeriod then
 * moves the start date forward by that count to get LastRecurred. The biweekly count calls
 * AddPeriod's biweekly step, so the two helpers must be changed together.
 */
using System;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class RecurringTransactionService : IRecurringTransactionService
    {
        #region constants

        private const int DaysInAWeek = 7;
        private const int DaysInTwoWeeks = 14;
        /// <summary>
        /// Four-week recurrences step by exactly this many days, unlike biweekly, which is
        /// calendar-based and varies in length.
        /// </summary>
        private const int DaysInFourWeeks = 28;
        private const int MonthsInAQuarter = 3;
        private const int MonthsInAYear = 12;

        #endregion

        private IRecurringTransactionRepository _recurringRepository;
        private INotificationService _notificationService;

        public RecurringTransactionService(IRecurringTransactionRepository recurringRepository, INotificationService notificationService)
        {
            _recurringRepository = recurringRepository;
            _notificationService = notificationService;
        }

        public RecurringTransaction Create(string sourceUid, string destinationUid, TransactionTypesEnum transactionType, RecuringTypesEnum recurringType, 
            decimal sourceAmount, decimal destinationAmount, string note, DateTime date)
        {
            DateTimeHelper.ThrowIfNotDate(date);
            // Today is the exclusive bound, so a start date of today or later gives zero periods
            // and LastRecurred equals the start date. Example: weekly from the 1st with today the
            // 16th gives 15 days and floor(15/7) = 2, so LastRecurred becomes the 15th, the latest
            // occurrence before today.
            int passedPeriodsCount = PeriodCountsBetween(date, DateTime.Now.Date, recurringType);

            RecurringTransaction recurring = new RecurringTransaction
                                             {
                                                 Uid = DbHelper.GenerateUid(),
                                                 SourceUid = sourceUid,
                                                 DestinationUid = destinationUid,
                                                 TransactionType = transactionType,
                                                 RecuringType = recurringType,
                                                 SourceAmount = sourceAmount,
                                                 DestinationAmount = destinationAmount,
                                                 Note = note,
                                                 Date = date,
                                                 LastRecurred = AddPeriod(date, recurringType, passedPeriodsCount)
                                             };
            _recurringRepository.Insert(recurring);
            _notificationService.UpdateRecurringNotifications();
            return recurring;
        }

        public bool Exists(string uid)
        {
            // A null or empty uid throws instead of returning false.
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }
            return _recurringRepository.Exists(uid);
        }

        public RecurringTransaction GetByUid(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }


            return _recurringRepository.GetByUid(uid);
        }

        public void Update(RecurringTransaction recurring)
        {
            if (recurring == null || string.IsNullOrEmpty(recurring.Uid))
            {
                throw new ArgumentException("recurring");
            }
            _recurringRepository.Update(recurring);
            _notificationService.UpdateRecurringNotifications();
        }

        public void Delete(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }
            _recurringRepository.Delete(uid);
            _notificationService.UpdateRecurringNotifications();
        }

        public void DeleteForCategory(string categoryUid)
        {
            if (string.IsNullOrEmpty(categoryUid))
            {
                throw new ArgumentException("categoryUid");
            }
            _recurringRepository.DeleteForCategory(categoryUid);
            _notificationService.UpdateRecurringNotifications();
        }

        public IList<RecurringTransaction> GetAll()
        {
            return _recurringRepository.GetAll();
        }

        /// <summary>
        /// Counts whole periods from firstDateInclude up to but not including secondDateExclude;
        /// both dates go through DateTimeHelper.ThrowIfNotDate first.
        /// </summary>
        public int PeriodCountsBetween(DateTime firstDateInclude, DateTime secondDateExclude, RecuringTypesEnum recurringType)
        {
            DateTimeHelper.ThrowIfNotDate(firstDateInclude);
            DateTimeHelper.ThrowIfNotDate(secondDateExclude);

            // An empty or reversed range counts as zero, so the result is never negative.
            if (firstDateInclude >= secondDateExclude) return 0; // дата транзакции позже сегодняшнего дня
            // Days keeps only the whole-day part of the span, so any time of day is dropped before
            // dividing.
            double daysDifference = (secondDateExclude - firstDateInclude).Days;
            double monthsDifference= 0;
            int periodsPassed = 0;
            switch (recurringType)
            {
                case RecuringTypesEnum.Daily:
                    periodsPassed = (int) daysDifference;
                    break;
                case RecuringTypesEnum.Weekly:
                    periodsPassed = (int) Math.Floor(daysDifference/DaysInAWeek);
                    break;
                case RecuringTypesEnum.Biweekly:
                    // Biweekly counts two periods per whole month from
                    // DateSpanCalculator.TotalMonth, then adds one more if AddPeriod's odd
                    // half-month step still lands on or before the bound. Example: from the 10th
                    // to the 27th of a non-February month, with TotalMonth giving 0, the count
                    // starts at 0; AddPeriod(..., 1) gives the 25th, which is on or before the
                    // 27th, so the result is 1.
                    periodsPassed = DateSpanCalculator.TotalMonth(firstDateInclude, secondDateExclude) * 2; // по 2 в месяц
                    if(AddPeriod(firstDateInclude, RecuringTypesEnum.Biweekly, periodsPassed+1)<=secondDateExclude)
                    {
                        periodsPassed++;
                    }
                    break;
                case RecuringTypesEnum.FourWeeks:
                    // выходят в одну дату каждые 28 дней, счет — по дням
                    periodsPassed = (int) Math.Floor(daysDifference/DaysInFourWeeks);
                    break;
                case RecuringTypesEnum.Monthly:
                    periodsPassed = DateSpanCalculator.TotalMonth(firstDateInclude, secondDateExclude);
                    break;
                case RecuringTypesEnum.Quarterly:
                    monthsDifference = DateSpanCalculator.TotalMonth(firstDateInclude, secondDateExclude);
                    // Quarters and years divide the month count and round down, so 11 months gives
                    // 3 quarters and 0 years.
                    periodsPassed = (int)Math.Floor(monthsDifference/MonthsInAQuarter);
                    break;
                case RecuringTypesEnum.Yearly:
                    monthsDifference = DateSpanCalculator.TotalMonth(firstDateInclude, secondDateExclude);
                    periodsPassed = (int)Math.Floor(monthsDifference/MonthsInAYear);
                    break;
                default:
                    // An unknown recurrence type throws here, whereas AddPeriod returns the date
                    // unchanged for it.
                    throw new ArgumentException();
            }
            return periodsPassed;
        }

        /// <summary>
        /// Moves date forward by numberOfPeriods recurrences. Day-based types add fixed day counts.
        /// Month-based types use AddMonths or AddYears, which clamp to the end of shorter months,
        /// so 31 January plus one month gives 28 or 29 February.
        /// </summary>
        public DateTime AddPeriod(DateTime date, RecuringTypesEnum recurringType, int numberOfPeriods = 1)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            switch (recurringType)
            {
                case RecuringTypesEnum.Daily:
                    return date.AddDays(numberOfPeriods);

                case RecuringTypesEnum.Weekly:
                    return date.AddDays(DaysInAWeek * numberOfPeriods);

                case RecuringTypesEnum.Biweekly:
                    // Each whole month holds two biweekly periods, so numberOfPeriods/2 months are
                    // added first; with integer division, 3 periods add 1 month. An odd remainder
                    // becomes the half-month step handled below.
                    DateTime result = date.AddMonths(numberOfPeriods/2); // каждый месяц добавляется два периода
                    if (numberOfPeriods % 2 == 0)
                    {
                        return result; // четное количество месяцев - просто добавляем столько месяцев
                        
                    }
                    else
                    {
                        // финты ушами. думаем, что вообще бред:
                        bool isDecember = result.Month == MonthsInAYear;
                        // The half-month step reads the day from the original date, not from
                        // result, so a day clamped by AddMonths does not decide the branch.
                        bool isFromFirstToFifteenth = date.Day <= 15;
                        bool isFebruary = result.Month == 2;
                        bool isFromFirstToThirteenth = date.Day < DaysInTwoWeeks;
                        bool isFromSixteenthToMonthEnd = date.Day > 15;
                        // Outside February, days 1 to 15 move 15 days forward, so the 10th becomes
                        // the 25th. Days 16 and later move to day minus 15 of the next month, so
                        // the 20th becomes the 5th, and December rolls into January of the next
                        // year.
                        if (!isFebruary)
                        {
                            if (isFromFirstToFifteenth)
                            {
                                return result.AddDays(DaysInTwoWeeks + 1);
                            }
                            else
                            {
                                if (!isDecember)
                                {
                                    return new DateTime(result.Year, result.Month + 1, date.Day - 15);
                                }
                                else
                                {
                                    return new DateTime(result.Year + 1, 1, date.Day - 15);
                                }
                            }
                        }
                        else
                        {
                            // In February, days 1 to 13 move 15 days forward, days 16 and later go
                            // to day minus 15 of March, and days 14 and 15 go to 28 February.
                            if (isFromFirstToThirteenth)
                            {
                                return result.AddDays(DaysInTwoWeeks + 1);
                            }
                            else
                                if (isFromSixteenthToMonthEnd)
                                {
                                    return new DateTime(result.Year, 3, date.Day - 15);
                                }
                                else
                                {
                                    return new DateTime(result.Year, 2, DaysInFourWeeks);
                                }
                        }
                    }

                case RecuringTypesEnum.Monthly:
                    return date.AddMonths(numberOfPeriods);

                case RecuringTypesEnum.FourWeeks:
                    return date.AddDays(numberOfPeriods*DaysInFourWeeks);

                case RecuringTypesEnum.Quarterly:
                    return date.AddMonths(numberOfPeriods*MonthsInAQuarter);

                case RecuringTypesEnum.Yearly:
                    return date.AddYears(numberOfPeriods);

                default:
                    // An unknown type returns the date unchanged instead of throwing.
                    return date;
            }
        }

    }
}
