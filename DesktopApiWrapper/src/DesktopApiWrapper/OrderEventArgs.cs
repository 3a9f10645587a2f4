/*
 * Event data holding one OpenOrder, set only by the constructor.
 */
using System;
namespace DesktopApiWrapper
{
public class OrderEventArgs : EventArgs
{
	public OrderEventArgs(OpenOrder order)
	{
		Order = order;
	}
	public OpenOrder Order { get; private set; }
}
}
