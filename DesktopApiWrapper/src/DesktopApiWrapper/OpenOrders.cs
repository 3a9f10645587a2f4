using System.Collections.Generic;

namespace DesktopApiWrapper
{
    /// <summary>
    /// A list of orders.
    /// </summary>
    public class OpenOrders : List<OpenOrder>
    {
        /// <summary>
        /// Not readonly, because RefreshList(newOpenOrders) can rebind the list to another COM
        /// collection.
        /// </summary>
        private MBTORDERSLib.MiroliaOpenOrders m_OpenOrders;

        internal OpenOrders(MBTORDERSLib.MiroliaOpenOrders openOrders)
            : base()
        {
            m_OpenOrders = openOrders;
            // Filled once at construction; later changes on the COM side show up only after
            // RefreshList.
            this.RefreshList();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="T:DesktopApiWrapper.OpenOrders"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is provided publicly for serialization support.
        /// </remarks>
        public OpenOrders()
        {
        }

        internal MBTORDERSLib.MiroliaOpenOrders ObjectRef
        {
            get { return m_OpenOrders; }
        }

        public void RefreshList(MBTORDERSLib.MiroliaOpenOrders newOpenOrders)
        {
            m_OpenOrders = newOpenOrders;
            RefreshList();
        }

        public void RefreshList()
        {
            // Clears first, so if copying fails part way the list holds only the orders copied so
            // far.
            this.Clear();
            // The lock keeps Count stable during the loop; the finally block always releases it,
            // even when a wrapper constructor throws.
            m_OpenOrders.LockItems();
            try
            {
                for (int i = 0; i < m_OpenOrders.Count; i++)
                {
                    this.Add(new OpenOrder(m_OpenOrders[i]));
                }
            }
            finally
            {
                m_OpenOrders.UnlockItems();
            }
        }

        /// <summary>
        /// Performs Cancel on every order in the list matching account.
        /// </summary>
        /// <param name="account"></param>
        public void CancelAll(Account account)
        {
            // A null account is ignored silently rather than cancelling orders for every account.
            if (account != null)
            {
                m_OpenOrders.CancelAll(account.ObjectRef);
            }
        }

        public void CancelAllByAcctSymbol(Account account, string symbol)
        {
            if (account != null)
            {
                m_OpenOrders.CancelAllByAcctSymbol(account.ObjectRef, symbol);
            }
        }

        /// <summary>
        /// Searches the the list of orders and returns the first order that has an OrderNumber equal to 
        /// the supplied orderNumber parameter.
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <returns>A OpenOrder object wrapping the result of the search.</returns>
        public OpenOrder FindByOrderNumber(string orderNumber)
        {
            // Always returns a wrapper, even when the COM search finds no order.
            return new OpenOrder(m_OpenOrders.FindByOrderNumber(orderNumber));
        }

        /// <summary>
        /// Searches the the list of orders and returns the first order that has an Token equal to 
        /// the supplied token parameter.
        /// </summary>
        /// <param name="token"></param>
        /// <returns>A OpenOrder object wrapping the result of the search.</returns>
        public OpenOrder FindByToken(string token)
        {
            return new OpenOrder(m_OpenOrders.FindByToken(token));
        }

        public OpenOrder FindMostRecentByAcctSymbol(Account account, string symbol)
        {
            if (account != null)
            {
                // Null only when account is null; a failed lookup still comes back wrapped.
                return new OpenOrder(m_OpenOrders.FindMostRecentByAcctSymbol(account.ObjectRef, symbol));
            }
            return null;
        }
    }
}
