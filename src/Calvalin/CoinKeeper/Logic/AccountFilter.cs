/*
 * Keeps a list of account categories chosen for filtering and raises SelectedAccountsChanged after
 * adds, resets and successful removals. Every public method first rejects null or non-account
 * categories. Any add sets the applied flag, only a reset clears it, and that flag decides what
 * SelectedAccounts returns.
 */
using System;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class AccountFilter : IAccountFilter
    {
        /// <summary>
        /// May hold duplicates, since adds never check Contains; Remove later drops only the first
        /// match.
        /// </summary>
        private List<Category> _selectedAccounts;

        public AccountFilter()
        {
            _selectedAccounts = new List<Category>();
            IsAccountFilterApplied = false;
        }

        public event Action SelectedAccountsChanged;

        public bool IsAccountFilterApplied { get; protected set; }

        public IEnumerable<Category> SelectedAccounts
        {
            // Returns null, not an empty sequence, while no filter is applied; otherwise it
            // returns the live list itself.
            get { return !IsAccountFilterApplied ? null : _selectedAccounts; }
        }

        public void AddAccountToFilter(Category account)
        {
            Validate(account);

            AddToAccountCollection(account);
        }

        public void AddAccountRangeToFilter(IEnumerable<Category> accounts)
        {
            // Every element is checked before any is added, so one bad account leaves the list
            // unchanged; the sequence is enumerated twice.
            foreach (Category account in accounts)
            {
                Validate(account);
            }

            AddToAccountCollection(accounts);
        }

        public void TryRemoveAccountFromFilter(Category account)
        {
            Validate(account);

            RemoveFromAccountCollection(account);
        }

        private void AddToAccountCollection(Category account)
        {
            _selectedAccounts.Add(account);
                               
            // Set before the event fires so handlers see the filter as applied; an empty range
            // sets it too.
            IsAccountFilterApplied = true;

            if (SelectedAccountsChanged != null)
            {
                SelectedAccountsChanged();
            }
        }

        private void AddToAccountCollection(IEnumerable<Category> accounts)
        {
            _selectedAccounts.AddRange(accounts);

            IsAccountFilterApplied = true;

            if (SelectedAccountsChanged != null)
            {
                SelectedAccountsChanged();
            }
        }

        private void RemoveFromAccountCollection(Category account)
        {
            bool isRemoved = _selectedAccounts.Remove(account);

            // Fires only when something was actually removed. The flag is left as is, so removing
            // the last account leaves an applied but empty filter.
            if (isRemoved && SelectedAccounts != null && SelectedAccountsChanged != null)
            {
                SelectedAccountsChanged();
            }
        }

        private void Validate(Category account)
        {
            if (account == null)
            {
                throw new ArgumentNullException();
            }

            if (account.CategoryType != CategoryTypesEnum.Account)
            {
                throw new ArgumentException("Category is not an account");
            }
        }

        public bool IsFilterContainsAccount(Category account)
        {
            Validate(account);

            return _selectedAccounts.Contains(account);
        }

        public void ResetAccountFilter()
        {
            _selectedAccounts.Clear();

            IsAccountFilterApplied = false;

            if (SelectedAccountsChanged != null)
            {
                SelectedAccountsChanged();
            }
        }
    }
}
