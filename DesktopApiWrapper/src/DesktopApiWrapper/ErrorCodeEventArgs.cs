/*
 * Event data carrying an integer error code set at construction.
 */
using System;
namespace DesktopApiWrapper
{
public class ErrorCodeEventArgs : EventArgs
{
	public ErrorCodeEventArgs(int errorCode)
	{
		ErrorCode = errorCode;
	}
	public int ErrorCode { get; private set; }
}
}
