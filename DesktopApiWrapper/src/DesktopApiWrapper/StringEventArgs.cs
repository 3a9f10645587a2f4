/*
 * Event data wrapping one replaceable string, used as the base of MessageEventArgs.
 */
using System;

namespace DesktopApiWrapper
{
public class StringEventArgs : EventArgs
{
	private string m_Value;

	public StringEventArgs(string value)
	{
		Value = value;
	}

	public string Value
	{
		// A null value reads back as an empty string.
		get { return m_Value ?? string.Empty; }
		set { m_Value = value; }
	}
}
}
