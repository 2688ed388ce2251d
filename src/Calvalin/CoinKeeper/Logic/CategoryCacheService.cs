/*
 * Keeps an in-memory dictionary of categories keyed by Uid behind one lock. WarmUp fills the
 * dictionary from the repository and ClearCache empties it. Because the dictionary starts out
 * null, one of those two must run before any other member is used. Update and Delete change cached
 * objects in place, and Remove is the only call that drops an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
	public class CategoryCacheService : ICategoryCacheService
	{
		#region fields

		/// <summary>
		/// Static, so every instance of the service shares this single lock even though each
		/// instance has its own dictionary.
		/// </summary>
		private static readonly object _sync = new object();

		private readonly ICategoryRepository _categoryRepository;

		private readonly ISettingsService _settingsService;

		private Dictionary<string, Category> _cache;

		#endregion

		#region .ctor

		/// <summary>
		/// Both dependencies default to null. WarmUp reads from the repository and Update reads
		/// from the settings service, so a service built without them fails on those calls.
		/// </summary>
		public CategoryCacheService(ICategoryRepository categoryRepository = null, ISettingsService settingsService = null)
		{
			_categoryRepository = categoryRepository;
			_settingsService = settingsService;
		}

		#endregion

		#region methods

		public void ClearCache()
		{
			lock (_sync)
			{
				_cache = new Dictionary<string, Category>();
			}
		}

		public void Add(Category category)
		{
			if (category == null || string.IsNullOrEmpty(category.Uid))
			{
				throw new ArgumentException("category");
			}
			lock (_sync)
			{
				// A duplicate Uid is ignored, so the first category added under it stays.
				if (!_cache.ContainsKey(category.Uid))
				{
					_cache.Add(category.Uid, category);
				}
			}
		}

		public bool Contains(string uid)
		{
			if (string.IsNullOrEmpty(uid))
			{
				throw new ArgumentException("uid");
			}
			lock (_sync)
			{
				return _cache.ContainsKey(uid);
			}
		}

		public Category Get(string uid)
		{
			if (string.IsNullOrEmpty(uid))
			{
				throw new ArgumentException("uid");
			}
			lock (_sync)
			{
				return !_cache.ContainsKey(uid) ? null : _cache[uid];
			}
		}

		public IEnumerable<Category> GetByUids(IEnumerable<string> uids)
		{
			if (uids == null || uids.Count() == 0)
			{
				throw new ArgumentException();
			}
			List<Category> categories;
			lock (_sync)
			{
				categories = new List<Category>();
				// Uids not in the cache are skipped, so the result can be shorter than the input;
				// it keeps the input's order.
				foreach (string uid in uids)
				{
					Category category = null;
					if (_cache.TryGetValue(uid, out category))
					{
						categories.Add(category);
					}
				}
			}
			return categories;
		}

		public int GetCount()
		{
			lock (_sync)
			{
				return _cache.Count;
			}
		}

		public IList<Category> GetAll()
		{
			lock (_sync)
			{
				return _cache.Values.ToList();
			}
		}

		public void Update(Category category)
		{
			Category.ValidateNotNull(category);
			Category.ValidateNotEmptyUid(category);
			lock (_sync)
			{
				if (_cache.ContainsKey(category.Uid))
				{
					// Fields are copied onto the cached instance, leaving its ParentUid as it was.
					// An uncached uid changes nothing.
					Category cachedCategory = _cache[category.Uid];
					cachedCategory.Name = category.Name;
					cachedCategory.Icon = category.Icon;
					cachedCategory.Timestamp = category.Timestamp;
					cachedCategory.Deleted = category.Deleted;
					cachedCategory.DeletedWithTransactions = category.DeletedWithTransactions;
					cachedCategory.GoalClosed = category.GoalClosed;
					cachedCategory.GoalClosedDate = category.GoalClosedDate;
					// The limit goes through the helper with the configured period length instead
					// of being copied directly.
					CategoryHelper.SetPeriodizedLimitAmount(cachedCategory, category.PeriodizedLimitAmount, _settingsService.DurationOfPeriod);
					cachedCategory.Order = category.Order;
				}
			}
		}

		public void Delete(Category category, bool deleteWithTransaction, long timeStamp)
		{
			Category.ValidateNotNull(category);
			Category.ValidateNotEmptyUid(category);
			// The argument itself is marked outside the lock, even when its Uid is not cached; in
			// that case no children are marked.
			MarkAsDeleted(category, deleteWithTransaction, timeStamp);
			lock (_sync)
			{
				if (_cache.ContainsKey(category.Uid))
				{
					// Only direct children match on ParentUid, so grandchildren keep their flags.
					// Every entry stays in the cache, flagged as deleted.
					IEnumerable<Category> descendants = _cache.Values.Where(c => c.ParentUid == category.Uid);
					foreach (Category childCategory in descendants)
					{
						MarkAsDeleted(childCategory, deleteWithTransaction, timeStamp);
					}
				}
			}
		}

		private static void MarkAsDeleted(Category category, bool deleteWithTransaction, long timeStamp)
		{
			category.Deleted = true;
			category.DeletedWithTransactions = deleteWithTransaction;
			category.Timestamp = timeStamp;
		}

		public void Remove(string uid)
		{
			if (string.IsNullOrEmpty(uid))
			{
				throw new ArgumentException("uid");
			}
			lock (_sync)
			{
				if (_cache.ContainsKey(uid))
				{
					_cache.Remove(uid);
				}
			}
		}

		public IList<Category> GetUpdates(long timestamp)
		{
			lock (_sync)
			{
				List<Category> categories = _cache.Values.ToList();
				List<Category> updates = new List<Category>();
				for (int i = 0; i < categories.Count; ++i)
				{
					// The comparison is strictly greater: with timestamp 100, an entry stamped 100
					// is left out and one stamped 101 is returned.
					if (categories[i].Timestamp > timestamp)
					{
						updates.Add(categories[i]);
					}
				}
				return updates;
			}
		}

		public void WarmUp()
		{
			lock (_sync)
			{
				IList<Category> categories = _categoryRepository.GetAll();
				// The new dictionary replaces the old one before it is filled. A duplicate Uid in
				// the repository list makes Add throw, leaving the cache with only the entries
				// read up to that point.
				_cache = new Dictionary<string, Category>();
				for (int i = 0; i < categories.Count; ++i)
				{
					_cache.Add(categories[i].Uid, categories[i]);
				}
			}
		}

		#endregion
	}
}
