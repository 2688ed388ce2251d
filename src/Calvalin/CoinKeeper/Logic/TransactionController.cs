/*
 * Creates, edits and deletes transactions between a source and a destination category, keeping
 * category amounts, recurring templates and app state in step. The public entry points validate
 * category uids with CheckCategory and amount strings with CheckAmount. They then reach private
 * Create, Update's own body or private Delete, which all share one sequence. First, category
 * amounts are adjusted in memory through UpdateCategoriesForTransaction. Then a database
 * transaction is opened, transaction and recurring records are written, only categories whose
 * Amount changed are saved, and the work is committed. After the commit the app is notified,
 * synchronization runs and the budget is refreshed. Create and Update read LicenseManager.IsValid
 * first, and all three write paths log through _logic.
 */
using System;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;
using System.IO;
using Calvalin.CoinKeeper.Logic.License;


namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Контроллер транзакции, который используется для создания транзакций
    /// </summary>
    public class TransactionController:ITransactionController
    {

		/// <summary>
		/// Services supplied by the constructor; nothing here checks them for null, so each must be
		/// set before a method that uses it runs.
		/// </summary>
		private ICategoryService _categoryService;
		private ITransactionService _transactionService;
		private IRecurringTransactionService _recurringService;
		private IDbService _dbService;
		private ICurrencyService _currencyService;
		private ISynchronizationService _syncService;
		private INotificationService _notificationService;
		private ISettingsService _settingsService;    
		private IApplicationService _applicationService;
		/// <summary>
		/// Supplies Logger and AnalyticsService. The constructor lets it default to null, but
		/// Create, Update and Delete call through it after committing.
		/// </summary>
		private LogicI _logic;
		
	    /// <summary>contructor</summary>
		internal TransactionController(
			ICategoryService categoryService,
			ITransactionService transactionService,
			IRecurringTransactionService recurringService,
			IDbService dbService,
			ICurrencyService currencyService,
			ISynchronizationService syncService,
			INotificationService notificationService,
			ISettingsService settingsService,
			IApplicationService applicationService
            , LogicI logic = null
			)
		{
			_categoryService = categoryService;
			_transactionService = transactionService;
			_recurringService = recurringService;
			_dbService = dbService;
			_currencyService = currencyService;
			_syncService = syncService;
			_notificationService = notificationService;
			_settingsService = settingsService;
			_applicationService = applicationService;
            _logic = logic;
		}

        /// <summary>
        /// Assigned after construction. Create and Update return null without any alert when
        /// IsValid is false.
        /// </summary>
        public LicenseManager LicenseManager { get; set; }

		/// <summary>
		/// Возвращает значение, указывающее, является ли транзакция доступной для изменения
		/// </summary>
		/// <param name="uid">Uid транзакции</param>
		public bool IsReadonly(string uid)
		{
			// An empty uid and an unknown uid both throw ArgumentException rather than returning a
			// value.
			if (string.IsNullOrEmpty(uid)) { throw new ArgumentException("uid"); }

			Transaction transaction = _transactionService.GetByUid(uid);
			if (transaction == null) { throw new ArgumentException("uid");}

			// Editable when the transaction is not recurring, or when its recurring template still
			// exists. A recurring transaction whose template is gone reports true (readonly).
			if (transaction.RecurringType == RecuringTypesEnum.None || _recurringService.Exists(transaction.RecurringTransactionUid))
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// Создает запись о транзакции для даты, указанной в параметре date
        /// </summary>
        /// <param name="caller">Вызывающая форма</param>
        /// <param name="sourceUid">Uid категоии зачисления (источник)</param>
        /// <param name="destinationUid">Uid категории списания (приемник)</param>
        /// <param name="sourceAmount">Сумма в строковом выражении зачисления (источник)</param>
        /// <param name="destinationAmount">Сумма в строковом выражении списания (приемник)</param>
        /// <param name="note">Комментарий</param>
		/// <param name="date">Дата транзакции</param>
        /// <param name="recType">Тип периодичности транзакции</param>
        /// <returns>
        /// Если удалось сохранить запись о транзакции,
        ///     возвращает объект созданной записи о транзакции.
        /// Если что-то пошло не так, возвращает null.
        /// </returns>
		public Transaction CreateForDate(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, DateTime date, RecuringTypesEnum recType)
		{
            // The checks run in order and stop at the first failure. CheckCategory throws instead
            // of returning false, while CheckAmount shows an alert and returns false, giving null
            // here.
            if (caller == null) { throw new ArgumentNullException("caller"); }

			decimal srcAmount, dstAmount;

			if (!CheckCategory(caller, sourceUid)) { return null; }
			if (!CheckCategory(caller, destinationUid)) { return null; }
			if (!CheckAmount(caller, sourceAmount, out srcAmount)) { return null; }
			if (!CheckAmount(caller, destinationAmount, out dstAmount)) { return null; }

			// The date is passed through as given, with no time stripped.
			return Create(caller, sourceUid, destinationUid, srcAmount, dstAmount, note, date, recType);
		}
        /// <summary>
        /// Создает запись о транзакции (в асинхронном режиме) для даты, выбранной пользователем
        /// </summary>
        /// <param name="caller">Вызывающая форма</param>
        /// <param name="sourceUid">Uid категоии зачисления (источник)</param>
        /// <param name="destinationUid">Uid категории списания (приемник)</param>
        /// <param name="sourceAmount">Сумма в строковом выражении зачисления (источник)</param>
        /// <param name="destinationAmount">Сумма в строковом выражении списания (приемник)</param>
        /// <param name="note">Комментарий</param>
		/// <param name="recType">Тип периодичности транзакции</param>
        /// <param name="onCompleted">
        /// Обработчик. Получает объект созданной записи о транзакции,
        ///     или null, если что-то пошло не так.
        /// </param>
		public void CreateForDateAsync(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, RecuringTypesEnum recType, Action<Transaction> onCompleted)
		{
			// A null caller throws. Every validation failure calls onCompleted(null) synchronously
			// before the date prompt is shown.
			if (caller == null) { throw new ArgumentNullException("caller"); }

			decimal srcAmount, dstAmount;

			if (!CheckCategory(caller, sourceUid)) { onCompleted(null); return; }
			if (!CheckCategory(caller, destinationUid)) { onCompleted(null); return; }
			if (!CheckAmount(caller, sourceAmount, out srcAmount)) { onCompleted(null); return; }
			if (!CheckAmount(caller, destinationAmount, out dstAmount)) { onCompleted(null); return; }

			// Create runs only after the user picks a date in the view's prompt; the second
			// callback reports null when the prompt is dismissed.
			caller.ShowChooseDateAlert(date =>
			                           	{
			                           		var transaction = Create(caller, sourceUid, destinationUid, srcAmount, dstAmount, note, date, recType);

			                           		onCompleted(transaction);
			                           	},
			                           () => onCompleted(null));
		}

        /// <summary>
        /// Создает запись о транзакции для текущей даты
        /// </summary>
        /// <param name="caller">Вызывающая форма</param>
        /// <param name="sourceUid">Uid категоии зачисления (источник)</param>
        /// <param name="destinationUid">Uid категории списания (приемник)</param>
        /// <param name="sourceAmount">Сумма в строковом выражении зачисления (источник)</param>
        /// <param name="destinationAmount">Сумма в строковом выражении списания (приемник)</param>
        /// <param name="note">Комментарий</param>
        /// <returns>
        /// Если удалось сохранить запись о транзакции,
        ///     возвращает объект созданной записи о транзакции.
        /// Если что-то пошло не так, возвращает null.
        /// </returns>
		public Transaction CreateForToday(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note)
		{
            if (caller == null) { throw new ArgumentNullException("caller"); }

            decimal srcAmount, dstAmount;

			if (!CheckCategory(caller, sourceUid)) { return null; }
            if (!CheckCategory(caller, destinationUid)) { return null; }
			if (!CheckAmount(caller, sourceAmount, out srcAmount)) { return null; }
			if (!CheckAmount(caller, destinationAmount, out dstAmount)) { return null; }

			// DateTime.Now.Date is the local date at midnight; transactions made this way are
			// never recurring.
			return Create(caller, sourceUid, destinationUid, srcAmount, dstAmount, note, DateTime.Now.Date, RecuringTypesEnum.None);
		}

        /// <summary>
        /// Создает запись о транзакции со вчерашней датой
        /// </summary>
        /// <param name="caller">Вызывающая форма</param>
        /// <param name="sourceUid">Uid категоии зачисления (источник)</param>
        /// <param name="destinationUid">Uid категории списания  (приемник)</param>
        /// <param name="sourceAmount">Строковое выражение суммы транзакции зачисления (источник)</param>
        /// <param name="destinationAmount">Строковое выражение суммы транзакции списания (приемник)</param>
        /// <param name="note">Комментарий</param>
        /// <returns>
        /// Если удалось сохранить запись о транзакции,
        ///     возвращает объект созданной записи о транзакции.
        /// Если что-то пошло не так, возвращает null.
        /// </returns>
		public Transaction CreateForYesterday(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note)
		{
            if (caller == null) { throw new ArgumentNullException("caller"); }

			decimal srcAmount, dstAmount;

			if (!CheckCategory(caller, sourceUid)) { return null; }
			if (!CheckCategory(caller, destinationUid)) { return null; }
			if (!CheckAmount(caller, sourceAmount, out srcAmount)) { return null; }
			if (!CheckAmount(caller, destinationAmount, out dstAmount)) { return null; }

			// Same as CreateForToday, one local calendar day earlier: a call made on the 10th at
			// 23:59 stores the 9th at 00:00.
			return Create(caller, sourceUid, destinationUid, srcAmount, dstAmount, note, DateTime.Now.Date.AddDays(-1), RecuringTypesEnum.None);
		}

        /// <summary>
        /// Обновляет данные о записи о транзакции
        /// </summary>
        /// <param name="caller">Вызывающая форма</param>
        /// <param name="uid">Uid редактируемой транзакции</param>
        /// <param name="sourceUid">Uid категоии зачисления (источник)</param>
        /// <param name="destinationUid">Uid категории списания  (приемник)</param>
        /// <param name="sourceAmount">Строковое выражение суммы транзакции зачисления (источник)</param>
        /// <param name="destinationAmount">Строковое выражение суммы транзакции списания (приемник)</param>
        /// <param name="note">Комментарий</param>
		/// <param name="date">Дата транзакции</param>
        /// <param name="recType">Тип периодичности транзакции</param>
        /// <returns>
        /// Если удалось сохранить запись о транзакции,
        ///     возвращает объект созданной записи о транзакции.
        /// Если что-то пошло не так, возвращает null.
        /// </returns>
		public Transaction Update(ITransactionView caller, string uid, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, DateTime date, RecuringTypesEnum recType = RecuringTypesEnum.None)
		{
            // Only ArithmeticException is caught; argument exceptions and any others propagate to
            // the caller.
            try
            {
                // An invalid license makes the method return null with no alert and no changes.
                if (!LicenseManager.IsValid)
                    return null;

                var lastOperation = this._settingsService.LastOperationDate;

                if (caller == null) { throw new ArgumentNullException("caller"); }

                // The uid must name an existing transaction; otherwise ArgumentException is
                // thrown.
                if (string.IsNullOrEmpty(uid) || !_transactionService.Exists(uid)) { throw new ArgumentException("transaction"); }

                decimal newSourceAmount, newDestinationAmount;

                if (!CheckCategory(caller, sourceUid)) { return null; }
                if (!CheckCategory(caller, destinationUid)) { return null; }
                if (!CheckAmount(caller, sourceAmount, out newSourceAmount)) { return null; }
                if (!CheckAmount(caller, destinationAmount, out newDestinationAmount)) { return null; }

                // чистим старые категории от транзакции
                var currTransaction = _transactionService.GetByUid(uid);
                // The categories the transaction currently uses are loaded so its old amounts can
                // be reversed on them.
                var currSourceCategory = _categoryService.GetByUid(currTransaction.SourceUid);
                var currDestCategory = _categoryService.GetByUid(currTransaction.DestinationUid);
                Category currParentDestCategory = null;

                // Only the destination side has a parent lookup. The parent is saved whenever the
                // child destination's amount changes, and it takes the child's place in the
                // notification list.
                if (!string.IsNullOrEmpty(currDestCategory.ParentUid))
                {
                    currParentDestCategory = _categoryService.GetByUid(currDestCategory.ParentUid);
                }

                // добавляем транзакцию в новые категории
                var newSourceCategory = _categoryService.GetByUid(sourceUid);
                // Dereferenced without a null check; CheckCategory has already confirmed both uids
                // exist.
                var newDestCategory = _categoryService.GetByUid(destinationUid);
                Category newParentCategory = null;

                if (!string.IsNullOrEmpty(newDestCategory.ParentUid))
                {
                    newParentCategory = _categoryService.GetByUid(newDestCategory.ParentUid);
                }

                // These snapshots let the code save only categories whose Amount differs after the
                // updates.
                var oldSourceCategoryAmount = currSourceCategory.Amount;
                var oldDestCategoryAmount = currDestCategory.Amount;

                // Negated amounts at the old date undo the old transaction: moving 50 from a card
                // to food is reversed by applying -50 and -50.
                _categoryService.UpdateCategoriesForTransaction(currSourceCategory, currDestCategory, -currTransaction.SourceAmount, -currTransaction.DestinationAmount, currTransaction.Date);

                // Taken after the reversal, so a new category that is also an old one is compared
                // against its already-reversed amount.
                var newOldSourceCategoryAmount = newSourceCategory.Amount;
                var newOldDestCategoryAmount = newDestCategory.Amount;

                // The new amounts are applied at the new date. Both updates happen in memory
                // before the database transaction starts.
                _categoryService.UpdateCategoriesForTransaction(newSourceCategory, newDestCategory, newSourceAmount, newDestinationAmount, date);

                // Everything written from here to the commit belongs to one database transaction.
                _dbService.BeginTransaction();

                #region recurring special processing

                // An existing recurring template is rewritten with the new categories, amounts,
                // type, recurrence, note and date. RemoveRecurrenceFor is called for its uid
                // first.
                if (!string.IsNullOrEmpty(currTransaction.RecurringTransactionUid))
                {
                    _transactionService.RemoveRecurrenceFor(currTransaction.RecurringTransactionUid);

                    var recurring = _recurringService.GetByUid(currTransaction.RecurringTransactionUid);
                    recurring.SourceUid = sourceUid;
                    recurring.DestinationUid = destinationUid;
                    recurring.SourceAmount = newSourceAmount;
                    recurring.DestinationAmount = newDestinationAmount;
                    recurring.TransactionType = GetTransactionType(newSourceCategory, newDestCategory);
                    recurring.RecuringType = recType;
                    recurring.Note = note;
                    recurring.Date = date;

                    _recurringService.Update(recurring);
                }

                // Switching recurrence off deletes the template and unlinks this transaction.
                // Switching it on creates a new template and links its Uid. When both the old and
                // the new value are recurring, only the update above applies.
                if (currTransaction.RecurringType != RecuringTypesEnum.None && recType == RecuringTypesEnum.None)
                {
                    _recurringService.Delete(currTransaction.RecurringTransactionUid);
                    _transactionService.RemoveRecurrenceFor(currTransaction.RecurringTransactionUid);

                    currTransaction.RecurringTransactionUid = null;
                }
                else if (currTransaction.RecurringType == RecuringTypesEnum.None && recType != RecuringTypesEnum.None)
                {
                    var recurring = _recurringService.Create(sourceUid, destinationUid, GetTransactionType(newSourceCategory, newDestCategory), recType,
                        newSourceAmount, newDestinationAmount, note, date);

                    currTransaction.RecurringTransactionUid = recurring.Uid;
                }

                #endregion

                // The default-currency amount is recomputed from the new amounts and the two
                // categories' currencies.
                currTransaction.DefaultAmount = _currencyService.DefaultAmountForTransaction(newSourceAmount, 
                                                                                             newSourceCategory.CurrencyId, 
                                                                                             newDestinationAmount,
                                                                                             newDestCategory.CurrencyId);
                currTransaction.SourceUid = sourceUid;
                currTransaction.SourceAmount = newSourceAmount;
                currTransaction.DestinationUid = destinationUid;
                currTransaction.DestinationAmount = newDestinationAmount;
                currTransaction.RecurringType = recType;
                currTransaction.Date = date;
                currTransaction.Note = note;

                // The transaction record is written before the category rows it affects.
                _transactionService.Update(currTransaction);

                // Each category is saved only if its Amount moved, which avoids needless writes.
                if (oldSourceCategoryAmount != currSourceCategory.Amount)
                    _categoryService.Update(currSourceCategory);

                if (newOldSourceCategoryAmount != newSourceCategory.Amount)
                    _categoryService.Update(newSourceCategory);

                if (oldDestCategoryAmount != currDestCategory.Amount)
                {
                    // When the old destination changed, a Limit-type new destination whose amount
                    // exceeds its periodized limit is passed to SetPeriodizedLimitAmount with that
                    // amount and the period length.
                    if (newDestCategory.CategoryType == CategoryTypesEnum.Limit 
                        && newDestCategory.Amount > newDestCategory.PeriodizedLimitAmount)
                    {
                        CategoryHelper.SetPeriodizedLimitAmount(newDestCategory, newDestCategory.Amount, _settingsService.DurationOfPeriod);
                    }
                    _categoryService.Update(currDestCategory);

                    if (currParentDestCategory != null)
                        _categoryService.Update(currParentDestCategory);
                }

                // The parent of the new destination is saved only together with a changed new
                // destination.
                if (newOldDestCategoryAmount != newDestCategory.Amount)
                {
                    _categoryService.Update(newDestCategory);

                    if( newParentCategory != null )
                        _categoryService.Update(newParentCategory);
                }

                // The commit comes before notification and sync. An overflow thrown earlier skips
                // everything below and is rolled back in the catch.
                _dbService.CommitTransaction();
                // The middle list reports the changed categories; for each destination its parent
                // is reported instead when one exists. The first and third lists are empty.
                _applicationService.OnCategoriesUpdated(new List<Category>(),
                    new List<Category>() { currSourceCategory,
                                           currParentDestCategory == null ? currDestCategory : currParentDestCategory,
                                           newSourceCategory,
                                           newParentCategory == null ? newDestCategory : newParentCategory 
                    },
                    new List<Category>());
                // Synchronization is triggered after each successful edit.
                _syncService.Synchronize(null, false);
                _applicationService.UpdateBudget();

                // Missed notifications are refreshed only when the previous operation happened
                // before today.
                if (lastOperation < DateTime.Now.Date)
                {
                    _notificationService.UpdateMissedNotifications();
                }

                // The operation counter increases and settings are persisted once per successful
                // edit.
                _settingsService.TransactionOperationsCount++;
                _settingsService.Save();


                _logic.Logger.Debug("Transaction Updated", currTransaction.ToString());

                // The same object that was fetched and modified is returned.
                return currTransaction;
            }
            catch (ArithmeticException)
            {
                // The rollback undoes the database writes, but the in-memory category amounts
                // changed above are not restored here.
                _dbService.RollbackTransaction();
                // The user sees an overflow alert, and null signals failure to the caller.
                caller.ShowAlert(Text.Current.ArithmeticOverflow);
                return null;
            }
		}

		/// <summary>
		/// A null caller or an unknown uid throws. A recurring transaction that is still editable
		/// prompts the user to keep or delete its template. Any other transaction, including a
		/// recurring one whose template is gone, is deleted directly.
		/// </summary>
		public void Delete(ITransactionView caller, String uid, Action onDelete)
		{
			if (caller == null) { throw new ArgumentNullException("caller"); }

			var deletingTrans = _transactionService.GetByUid(uid);

			if (deletingTrans == null) { throw new ArgumentException("transaction"); }

			var readonlyTrans = this.IsReadonly(uid);
			if (deletingTrans.RecurringType != RecuringTypesEnum.None && !readonlyTrans)
			{
				// The first action keeps the recurring template (withRecurring false); the second
				// removes it too.
				caller.ShowDeleteRecurrenceAlert(
					() => Delete(deletingTrans, false, onDelete),
					() => Delete(deletingTrans, true, onDelete));
			}
			else
			{
				Delete(deletingTrans, false, onDelete);
			}
		}    

        #region private methods
		
		/// <summary>
		/// Never returns false: an empty or unknown uid throws ArgumentException, and the caller
		/// argument is not used.
		/// </summary>
		private bool CheckCategory(ITransactionView caller, string uid)
        {
			if (string.IsNullOrEmpty(uid) || !_categoryService.Exists(uid)) { throw new ArgumentException("uid"); }

            return true;
        }

		/// <summary>
		/// Invalid when parsing yields null, zero, or a negative value while allowNegative is
		/// false. An alert is shown on failure. "-5" parses to -5, Math.Sign gives -1, so it is
		/// invalid, though amount still comes out as -5.
		/// </summary>
		private bool CheckAmount(ITransactionView caller, string strAmount, out decimal amount, bool allowNegative = false)
        {
        	var value = AmountValidator.GetDecimalValue(strAmount);

			var valid = (value != null && value != 0);
			if (valid && Math.Sign(value.Value) == -1 && !allowNegative) { valid = false; }

			// When parsing fails the out value is 0.
			amount = value == null ? 0 : value.Value;

            if (!valid)
            {
				caller.ShowAlert(Text.Current.EnterAmount);
            }

            return valid;
        }
        
        /// <summary>
        /// Does the shared work behind the public create methods: it applies amounts, writes the
        /// optional recurring template and the transaction in one database transaction, then
        /// notifies, syncs, logs and records an analytics event.
        /// </summary>
        private Transaction Create(ITransactionView caller, string sourceUid, string destinationUid, decimal sourceAmount, decimal destinationAmount, string note, DateTime date, RecuringTypesEnum recurringType)
        {
            // Only ArithmeticException is caught; the license check repeats the gate applied in
            // Update.
            try
            {
                //доп. проверка на валидность
                if (!LicenseManager.IsValid)
                    return null;

                var lastOperation = this._settingsService.LastOperationDate;

                var sourceCategory = _categoryService.GetByUid(sourceUid);
                var destinationCategory = _categoryService.GetByUid(destinationUid);
                Category parentCategory = null;

                // The destination's parent is loaded so it can be saved and reported along with
                // the destination.
                if (!string.IsNullOrEmpty(destinationCategory.ParentUid))
                {
                    parentCategory = _categoryService.GetByUid(destinationCategory.ParentUid);
                }

                // Snapshots used to save only categories whose Amount changes.
                var oldSourceCategoryAmount = sourceCategory.Amount;
                var oldDestinationCategoryAmount = destinationCategory.Amount;

                // Amounts are applied in memory before the database transaction begins.
                _categoryService.UpdateCategoriesForTransaction(sourceCategory, destinationCategory, sourceAmount, destinationAmount, date);

                // The default-currency amount and the transaction type are derived from both
                // categories before writing.
                var defAmount = _currencyService.DefaultAmountForTransaction(sourceAmount, sourceCategory.CurrencyId, destinationAmount, destinationCategory.CurrencyId);
                var transType = GetTransactionType(sourceCategory, destinationCategory);

                _dbService.BeginTransaction();

                // special processing of recurring "stuff"
                var recurringUid = String.Empty;
                // A recurring template is created first so its Uid can be stored on the
                // transaction; for non-recurring transactions the stored uid stays an empty
                // string.
                if (recurringType != RecuringTypesEnum.None)
                {
                    var recurring = _recurringService.Create(sourceUid, destinationUid, transType, recurringType,
                        sourceAmount, destinationAmount, note, date);

                    recurringUid = recurring.Uid;
                }

                Transaction transaction = _transactionService.Create(sourceUid, destinationUid, sourceAmount, destinationAmount, 
                                                                     defAmount, note, date, transType, recurringType, recurringUid);

                if (oldSourceCategoryAmount != sourceCategory.Amount)
                {
                    _categoryService.Update(sourceCategory);
                }

                // A Limit destination whose amount now exceeds its periodized limit gets
                // SetPeriodizedLimitAmount applied before it is saved.
                if (oldDestinationCategoryAmount != destinationCategory.Amount)
                {
                    if (destinationCategory.CategoryType == CategoryTypesEnum.Limit 
                        && destinationCategory.Amount > destinationCategory.PeriodizedLimitAmount)
                    {
                        CategoryHelper.SetPeriodizedLimitAmount(destinationCategory, destinationCategory.Amount, _settingsService.DurationOfPeriod);
                    }
                    _categoryService.Update(destinationCategory);

                    if (parentCategory != null)
                    {
                        _categoryService.Update(parentCategory);
                    }
                }

                // The commit precedes notifications, sync, budget refresh and settings changes,
                // none of which run when an overflow is caught.
                _dbService.CommitTransaction();
                // The destination's parent is reported in place of the destination when one
                // exists.
                _applicationService.OnCategoriesUpdated(new List<Category>(),
                    new List<Category>() { sourceCategory, parentCategory == null ? destinationCategory : parentCategory },
                    new List<Category>());
                _syncService.Synchronize(null, false);
                _applicationService.UpdateBudget();

                // Missed notifications are refreshed only on the first operation of a new day
                // relative to the stored date.
                if (lastOperation < DateTime.Now.Date)
                {
                    _notificationService.UpdateMissedNotifications();
                }

                _settingsService.TransactionOperationsCount++;
                _settingsService.Save();

                _logic.Logger.Debug("Transaction created", transaction.ToString());

				// Values are formatted with ToString using the current culture. The transaction
				// type is computed again from the same categories.
				var eventData = new Dictionary<string, string>
				{
					{ "Value", destinationAmount.ToString() },
					{ "From", sourceCategory.Name },
					{ "To", destinationCategory.Name },
					{ "Type", GetTransactionType(sourceCategory, destinationCategory).ToString() },
					{ "Yesterday", DateTimeHelper.DateIsYesterday(date).ToString() },
					{ "Today", DateTimeHelper.DateIsToday(date).ToString() },					
					{ "Date", date.ToString() },
				};
                
                _logic.AnalyticsService.LogEvent( AppAnalyticsEventEnum.AddTransaction,
                   eventData);

                return transaction;
            }
            catch (ArithmeticException)
            {
                // Rolls back the database writes; the in-memory category amounts stay as adjusted.
                _dbService.RollbackTransaction();
                caller.ShowAlert(Text.Current.ArithmeticOverflow);
                return null;
            }
        }

        /// <summary>
        /// Runs without any try/catch, so any exception, including an overflow, propagates.
        /// onDelete, if given, runs after the commit and sync.
        /// </summary>
        private void Delete(Transaction deletingTrans, bool withRecurring, Action onDelete)
		{
			Category sourceCategory = _categoryService.GetByUid(deletingTrans.SourceUid);
            Category destinationCategory = _categoryService.GetByUid(deletingTrans.DestinationUid);
            Category destParentCategory = null;

            // The parent is looked up so it is saved and reported with a changed destination.
            if( !string.IsNullOrEmpty(destinationCategory.ParentUid))
            {
                destParentCategory = _categoryService.GetByUid(destinationCategory.ParentUid);
            }

			decimal oldSourceCategoryAmount = sourceCategory.Amount;
			decimal oldDestinationCategoryAmount = destinationCategory.Amount;

			// Negated amounts at the transaction's own date remove its effect on both categories.
			_categoryService.UpdateCategoriesForTransaction(sourceCategory, destinationCategory, -deletingTrans.SourceAmount, -deletingTrans.DestinationAmount, deletingTrans.Date);

			_dbService.BeginTransaction();

            // специальная обработка для периодических транзакций
			if (deletingTrans.RecurringType != RecuringTypesEnum.None)
			{
				// The template goes when the user chose to delete it, or when this is the last
				// transaction linked to it. With three linked transactions and withRecurring
				// false, the count is 3 and the template stays.
				var recurringUid = _transactionService.GetRecurringUid(deletingTrans.Uid);

				if (withRecurring || _transactionService.CountForRecurring(recurringUid) <= 1)
				{
					_recurringService.Delete(recurringUid);
					_transactionService.RemoveRecurrenceFor(recurringUid);
				}
			}

			// Deleted inside the same database transaction as the category updates.
			_transactionService.Delete(deletingTrans.Uid);

			if (oldSourceCategoryAmount != sourceCategory.Amount)
			{
				_categoryService.Update(sourceCategory);
			}

			if (oldDestinationCategoryAmount != destinationCategory.Amount)
			{
                // The same Limit rule as in Create is applied before the destination is saved.
                if (destinationCategory.CategoryType == CategoryTypesEnum.Limit
                    && destinationCategory.Amount > destinationCategory.PeriodizedLimitAmount)
                {
                    CategoryHelper.SetPeriodizedLimitAmount(destinationCategory, destinationCategory.Amount, _settingsService.DurationOfPeriod);
                }

				_categoryService.Update(destinationCategory);

                if (destParentCategory != null)
                {
                    _categoryService.Update(destParentCategory);
                }
			}

			// Notifications follow the commit, reporting the parent in place of the destination
			// when present.
			_dbService.CommitTransaction();
			_applicationService.OnCategoriesUpdated(new List<Category>(),
				new List<Category>() { sourceCategory, destParentCategory == null? destinationCategory : destParentCategory },
                new List<Category>());
			_syncService.Synchronize(null, false);

			// onDelete may be null; when given it runs before the budget refresh.
			if (onDelete != null)
			{
				onDelete();
			}

			_applicationService.UpdateBudget();

			_logic.Logger.Debug("Transaction deleted", deletingTrans.ToString());
		}
        
        /// <summary>
        /// Возвращает наименование типа транзакции по типам категорий транзакции
        /// </summary>
        /// <param name="source">Категория зачисления транзакции</param>
        /// <param name="destination">Категория списания транзакции</param>
        /// <returns>Наименование типа транзакции</returns>
		private TransactionTypesEnum GetTransactionType(Category source, Category destination, bool isVirtual = false)
		{
			// With isVirtual, only whether source is null matters. Otherwise both categories must
			// be non-null, since their CategoryType is read.
			if (isVirtual)
			{
				return source == null ? TransactionTypesEnum.VirtualExpenseGoalTransaction : TransactionTypesEnum.VirtualIncomeGoalTransaction;
			}

			// Checks (source, destination) type pairs in order, e.g. Profit→Balance is Income and
			// Limit→Expence is LimitExpence.
			if (source.CategoryType == CategoryTypesEnum.Profit && destination.CategoryType == CategoryTypesEnum.Balance)
			{
				return TransactionTypesEnum.Income;
			}

			if (source.CategoryType == CategoryTypesEnum.Balance && destination.CategoryType == CategoryTypesEnum.Expence)
			{
				return TransactionTypesEnum.Expence;
			}

			if (source.CategoryType == CategoryTypesEnum.Balance && destination.CategoryType == CategoryTypesEnum.Limit)
			{
				return TransactionTypesEnum.Limit;
			}

			if (source.CategoryType == CategoryTypesEnum.Balance && destination.CategoryType == CategoryTypesEnum.Balance)
			{
				return TransactionTypesEnum.Transfer;
			}

			if (source.CategoryType == CategoryTypesEnum.Profit && destination.CategoryType == CategoryTypesEnum.Limit)
			{
				return TransactionTypesEnum.LimitIncome;
			}

			if (source.CategoryType == CategoryTypesEnum.Limit && destination.CategoryType == CategoryTypesEnum.Balance)
			{
				return TransactionTypesEnum.LimitReset;
			}

			if (source.CategoryType == CategoryTypesEnum.Limit && destination.CategoryType == CategoryTypesEnum.Expence)
			{
				return TransactionTypesEnum.LimitExpence;
			}

			if (source.CategoryType == CategoryTypesEnum.Limit && destination.CategoryType == CategoryTypesEnum.Limit)
			{
				return TransactionTypesEnum.LimitTransfer;
			}

			// Any pair not listed, such as Profit→Expence or Balance→Profit, falls back to
			// Expence.
			return TransactionTypesEnum.Expence;
		}
        
        #endregion
    }
}
