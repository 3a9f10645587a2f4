/*
 * Event data holding one Alert, settable only through the constructor.
 */
using System;
namespace DesktopApiWrapper
{
public class AlertEventArgs : EventArgs
{
	public AlertEventArgs(Alert alert)
	{
		Alert = alert;
	}
	public Alert Alert { get; private set; }
}
}
