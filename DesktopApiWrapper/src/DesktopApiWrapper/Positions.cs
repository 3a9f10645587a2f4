/*
 * Mirrors a MiroliaPositions collection as a List of Position wrappers. The list is a snapshot,
 * filled on construction and changed only when RefreshList runs again, while OpenCount, CloseAll
 * and Find go straight to the wrapped collection.
 */
using System.Collections.Generic;

namespace DesktopApiWrapper
{
    public class Positions : List<Position>
    {
        #region Private Fields

        private MBTORDERSLib.MiroliaPositions m_Positions;

        #endregion

        #region Internal Constructor

        internal Positions(MBTORDERSLib.MiroliaPositions positions)
        {
            m_Positions = positions;
            RefreshList();
        }

        #endregion

        public Positions()
        {
        }

        #region Internal Properties

        internal MBTORDERSLib.MiroliaPositions ObjectRef
        {
            get { return this.m_Positions; }
        }

        #endregion

        #region Public Methods
        
        public void RefreshList(MBTORDERSLib.MiroliaPositions newPositions)
        {
            m_Positions = newPositions;
            RefreshList();
        }
        
        public void RefreshList()
        {
            // Clearing first makes a refresh replace the snapshot instead of appending to it.
            Clear();
            // The items stay locked while being copied and are released in finally, so an
            // exception while wrapping a position does not leave them locked.
            m_Positions.LockItems();
            try
            {
                for (int i = 0; i < this.m_Positions.Count; i++)
                {
                    Add(new Position(m_Positions[i]));
                }
            }
            finally
            {
                m_Positions.UnlockItems();
            }
        }

        public void CloseAll(Account account)
        {
            // A null account makes this a no-op.
            if (account != null)
            {
                m_Positions.CloseAll(account.ObjectRef);
            }
        }

        public Position Find(Account account, string symbol)
        {
            // A null account yields null; otherwise the lookup result is wrapped without a check.
            return account == null ? null : new Position(m_Positions.Find(account.ObjectRef, symbol));
        }
        #endregion

        #region Public Properties

        public int OpenCount
        {
            get { return m_Positions.OpenCount; }
        }

        #endregion
    }
}
