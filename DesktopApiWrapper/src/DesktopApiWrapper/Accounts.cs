/*
 * Presents the accounts of a MiroliaAccounts object as a List of Account wrappers. The list is a
 * snapshot: RefreshList clears it and adds one new wrapper per source item between LockItems and
 * UnlockItems, and both the internal constructor and RefreshList(MiroliaAccounts) end in that
 * rebuild. Find, FindBySemiDelimited, the dialog and DefaultAccount call the wrapped object
 * directly and return new wrappers, not entries of this list.
 */
using System.Collections.Generic;
using MBTORDERSLib;

namespace DesktopApiWrapper
{
    public class Accounts : List<Account>
    {
        private MiroliaAccounts m_Accounts;

        internal Accounts(MiroliaAccounts accounts)
        {
            m_Accounts = accounts;
            RefreshList();
        }

        /// <summary>
        /// Leaves the wrapped reference unset; RefreshList(MiroliaAccounts) supplies one and fills
        /// the list.
        /// </summary>
        public Accounts() { }

        internal MiroliaAccounts ObjectRef { get { return m_Accounts; } }
        public void RefreshList(MiroliaAccounts newAccounts)
        {
            m_Accounts = newAccounts;
            RefreshList();
        }

        public void RefreshList()
        {
            Clear();
            m_Accounts.LockItems();
            for (int i = 0; i < m_Accounts.Count; i++)
                Add(new Account(m_Accounts[i]));
            m_Accounts.UnlockItems();
        }

        public Account Find(string bank, string branch, string customer, string account)
        {
            return new Account(m_Accounts.Find(bank, branch, customer, account));
        }

        public Account FindBySemiDelimited(string semiDelimited)
        {
            return new Account(m_Accounts.FindBySemiDelimited(semiDelimited));
        }

        public void LoadAll()
        {
            m_Accounts.LoadAll();
        }

        /// <summary>
        /// With a null initial account no dialog is shown: the method returns false and sets
        /// newAccountOut to null. Otherwise it returns the dialog's result and wraps whatever
        /// account the dialog handed back.
        /// </summary>
        public bool ShowSelectAccounttDialog(Account initial, bool insertAllItem, out Account newAccountOut)
        {
            if (initial != null)
            {
                MiroliaAccount accOut;
                bool ret = m_Accounts.ShowSelectAcctDlg(initial.ObjectRef, insertAllItem, out accOut);
                newAccountOut = new Account(accOut);
                return ret;
            }
            newAccountOut = null;
            return false;
        }

        public Account DefaultAccount 
        { 
            get { return new Account(m_Accounts.DefaultAccount); } 
            set 
            { 
                // Assigning null is ignored and leaves the current default unchanged.
                if (value != null) 
                    m_Accounts.DefaultAccount = value.ObjectRef;
            } 
        }
    }
}
