/*
 * Converts categories and transactions between the app's data objects and protobuf messages, plus
 * a debug dump of a category message. Each ToProto fills a builder, writes optional strings only
 * when they are non-empty, stores enums as ints, dates as tick counts and decimal amounts as
 * doubles, then builds without the required-field check. Each ToObject reverses that mapping. The
 * conversions are lossy: date kinds and category Amount are not carried, and amounts pass through
 * double.
 */
using System;

namespace Calvalin.CoinKeeper.Logic
{
	/// <summary>
	/// Proto extensions.
    /// </summary>
	public static class ProtoExtensions
	{
		/// <summary>
		/// Extension for converting category to CategoryProto.
		/// </summary>
		/// <returns>
		/// The Proto.CategoryProto.
		/// </returns>
		/// <param name='cat'>
		/// Calvalin.CoinKeeper.Data.Category obj.
		/// </param>
		public static Proto.CategoryProto ToProto(this Calvalin.CoinKeeper.Data.Category cat)
		{			
			// Fields go into a mutable builder, and BuildPartial at the end freezes them into an
			// immutable message.
			var catProto = Proto.CategoryProto.CreateBuilder();
			
			catProto.SetUId(cat.Uid);

			// An empty ParentUid is left unset rather than written as an empty string; Icon below
			// follows the same rule.
			if (!string.IsNullOrEmpty(cat.ParentUid))
			{
				catProto.SetParentUId(cat.ParentUid);
			}

			catProto.SetName(cat.Name);
			// The enum is stored as its int value; ToObject casts it back, and C# accepts an int
			// with no matching member without error.
			catProto.SetCategoryType((int)cat.CategoryType);
			
			if (!string.IsNullOrEmpty(cat.Icon))
			{
				catProto.SetIcon(cat.Icon);
			}

			catProto.SetOrder(cat.Order);
			catProto.SetCurrencyId(cat.CurrencyId);
			// Only Ticks are written, not DateTime.Kind, so ToObject cannot tell whether a value
			// was local or UTC.
			catProto.SetCreatedDate(cat.CreatedDate.Ticks);
			catProto.SetGoalClosedDate(cat.GoalClosedDate.Ticks);
			catProto.SetGoalClosed(cat.GoalClosed);
			// decimal to double and back keeps about 15 significant digits, e.g.
			// 1234567890.1234567 returns as 1234567890.12346.
			catProto.SetLimitAmount((double)cat.LimitAmount);
			catProto.SetCreatedTimestamp(cat.CreatedTimestamp);
			catProto.SetTimestamp(cat.Timestamp);
			catProto.SetDeleted(cat.Deleted);
			catProto.SetDeletedWithTransactions(cat.DeletedWithTransactions);
			
			// BuildPartial returns the message even if a required field is missing, where Build
			// would throw.
			return catProto.BuildPartial();
		}
		
		/// <summary>
		/// Extension for converting CategoryProto to Category.
		/// </summary>
		/// <returns>
		/// The Calvalin.CoinKeeper.Data.Category.
		/// </returns>
		/// <param name='catProto'>
		/// Proto.CategoryProto.
		/// </param>
		public static Calvalin.CoinKeeper.Data.Category ToObject(this Proto.CategoryProto catProto)
		{
			var cat = new Calvalin.CoinKeeper.Data.Category();
			
			cat.Uid = catProto.UId;
			cat.ParentUid = catProto.ParentUId;
			cat.Name = catProto.Name;
			cat.CategoryType = (Calvalin.CoinKeeper.Data.CategoryTypesEnum)catProto.CategoryType;
			cat.Icon = catProto.Icon;
			cat.Order = catProto.Order;
			cat.CurrencyId = catProto.CurrencyId;
            // Unlike GoalClosedDate and Transaction.Date, this comes back with Kind Unspecified.
            cat.CreatedDate = new DateTime(catProto.CreatedDate);

            // ToProto always writes GoalClosedDate; only a message lacking it falls back to the
            // current local time, which differs on every read.
            if (catProto.HasGoalClosedDate)
                cat.GoalClosedDate = new DateTime(catProto.GoalClosedDate, DateTimeKind.Utc);
            else
                cat.GoalClosedDate = DateTime.Now;

            cat.GoalClosed = catProto.GoalClosed;
            // Amount is not in the message, so every converted category starts at zero.
            cat.Amount = 0;
			cat.LimitAmount = (decimal)catProto.LimitAmount;
			cat.CreatedTimestamp = catProto.CreatedTimestamp;
			cat.Timestamp = catProto.Timestamp;
			cat.Deleted = catProto.Deleted;
			cat.DeletedWithTransactions = catProto.DeletedWithTransactions;

			return cat;
		}
		
		/// <summary>
		/// Trace CategoryProto
		/// </summary>
		/// <returns>
		/// trace.
		/// </returns>
		/// <param name='catProto'>
		/// Proto.CategoryProto.
		/// </param>
		public static string Trace(this Proto.CategoryProto catProto)
		{
			// Each field is printed next to its Has flag because an unset field still reports a
			// default value and would otherwise look set.
			return string.Format("[CategoryProto: DefaultInstanceForType={0}, HasUId={1}, UId={2}, HasName={3}, Name={4}, HasCategoryType={5}, CategoryType={6}, HasIcon={7}, Icon={8}, HasCreatedDate={9}, CreatedDate={10}, HasCurrencyId={11}, CurrencyId={12}, HasLimitAmount={13}, LimitAmount={14}, HasDeleted={15}, Deleted={16}, HasOrder={17}, Order={18}, HasParentUId={19}, ParentUId={20}, HasTimestamp={21}, Timestamp={22}, HasGoalClosed={23}, GoalClosed={24}, HasDeletedWithTransactions={25}, DeletedWithTransactions={26}, HasCreatedTimestamp={27}, CreatedTimestamp={28}, HasGoalClosedDate={29}, GoalClosedDate={30}, IsInitialized={31}, SerializedSize={32}]",
				catProto.DefaultInstanceForType, catProto.HasUId, catProto.UId, catProto.HasName, catProto.Name, catProto.HasCategoryType, catProto.CategoryType, catProto.HasIcon, catProto.Icon, catProto.HasCreatedDate, catProto.CreatedDate, catProto.HasCurrencyId, catProto.CurrencyId, catProto.HasLimitAmount, catProto.LimitAmount, catProto.HasDeleted, catProto.Deleted, catProto.HasOrder, catProto.Order, catProto.HasParentUId, catProto.ParentUId, catProto.HasTimestamp, catProto.Timestamp, catProto.HasGoalClosed, catProto.GoalClosed, catProto.HasDeletedWithTransactions, catProto.DeletedWithTransactions, catProto.HasCreatedTimestamp, catProto.CreatedTimestamp, catProto.HasGoalClosedDate, catProto.GoalClosedDate, catProto.IsInitialized, catProto.SerializedSize);
		}
		
		/// <summary>
		/// Extension for converting Transaction to TransactionProto.
		/// </summary>
		/// <returns>
		/// The Proto.TransactionProto.
		/// </returns>
		/// <param name='trans'>
		/// Calvalin.CoinKeeper.Data.Transaction obj.
		/// </param>
		public static Proto.TransactionProto ToProto(this Calvalin.CoinKeeper.Data.Transaction trans)
		{
			// Same scheme as the category: Note and RecurringTransactionUid are optional, while
			// UIds, date, type and amounts are always written.
			var transProto = Proto.TransactionProto.CreateBuilder();

			transProto.SetUId(trans.Uid);
			transProto.SetSourceUId(trans.SourceUid);
			transProto.SetDestinationUId(trans.DestinationUid);
			transProto.SetDate(trans.Date.Ticks);
			transProto.SetTransactionType((int)trans.TransactionType);
			transProto.SetVirtual(trans.Virtual);

			if (!string.IsNullOrEmpty(trans.Note))
			{
				transProto.SetNote(trans.Note);
			}

			transProto.SetSourceAmount((double)trans.SourceAmount);
			transProto.SetDestinationAmount((double)trans.DestinationAmount);
			transProto.SetDefaultAmount((double)trans.DefaultAmount);
			// The enum goes into the field spelled RecuringType, and ToObject reads the same
			// spelling back.
			transProto.SetRecuringType((int)trans.RecurringType);
			
			if (!string.IsNullOrEmpty(trans.RecurringTransactionUid))
			{
            	transProto.SetRecurringTransactionUId(trans.RecurringTransactionUid);
			}
			
            transProto.SetCreatedTimestamp(trans.CreatedTimestamp);
            transProto.SetTimestamp(trans.Timestamp);
            transProto.SetDeleted(trans.Deleted);

			// As with categories, missing required fields do not stop the build.
			return transProto.BuildPartial();
		}
		
		/// <summary>
		/// Extension for converting TransactionProto to Transaction.
		/// </summary>
		/// <returns>
		/// The Calvalin.CoinKeeper.Data.Transaction.
		/// </returns>
		/// <param name='transProto'>
		/// Proto.TransactionProto.
		/// </param>
		public static Calvalin.CoinKeeper.Data.Transaction ToObject(this Proto.TransactionProto transProto)
		{
			var trans = new Calvalin.CoinKeeper.Data.Transaction();

			trans.Uid = transProto.UId;
			trans.SourceUid = transProto.SourceUId;
			trans.DestinationUid = transProto.DestinationUId;
			// The ticks are tagged as UTC whatever Kind the original Date had.
			trans.Date = new DateTime(transProto.Date, DateTimeKind.Utc);
			trans.TransactionType = (Calvalin.CoinKeeper.Data.TransactionTypesEnum)transProto.TransactionType;
            trans.Virtual = transProto.Virtual;
            trans.Note = transProto.Note;
			// The three amounts come back through double with the same 15-significant-digit
			// rounding as LimitAmount.
			trans.SourceAmount = (decimal)transProto.SourceAmount;
			trans.DestinationAmount = (decimal)transProto.DestinationAmount;
			trans.DefaultAmount = (decimal)transProto.DefaultAmount;
			trans.RecurringType = (Calvalin.CoinKeeper.Data.RecuringTypesEnum)transProto.RecuringType;
            trans.RecurringTransactionUid = transProto.RecurringTransactionUId;
            trans.CreatedTimestamp = transProto.CreatedTimestamp;
            trans.Timestamp = transProto.Timestamp;
            trans.Deleted = transProto.Deleted;

			return trans;
		}
	}
}
