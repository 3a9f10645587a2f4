/*
 * Event data holding one Account, fixed once the constructor sets it.
 */
using System;
namespace DesktopApiWrapper
{
public class AccountEventArgs : EventArgs
{
	public AccountEventArgs(Account account)
	{
		Account = account;
	}
	public Account Account { get; private set; }
}
}
