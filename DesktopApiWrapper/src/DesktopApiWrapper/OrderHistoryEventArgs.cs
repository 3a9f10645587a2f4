/*
 * Event data holding one OrderHistory value, set only by the constructor.
 */
using System;
namespace DesktopApiWrapper
{
public class OrderHistoryEventArgs : EventArgs
{
	public OrderHistoryEventArgs(OrderHistory orderHistory)
	{
		OrderHistory = orderHistory;
	}
	public OrderHistory OrderHistory { get; private set; }
}
}
