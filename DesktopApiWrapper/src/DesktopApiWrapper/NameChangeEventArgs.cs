/*
 * Event data carrying an old and a new name, both replaceable later through public setters.
 */
using System;

namespace DesktopApiWrapper
{
public class NameChangeEventArgs : EventArgs
{
	private string m_OldName;
	private string m_NewName;

	public NameChangeEventArgs(string oldName, string newName)
	{
		OldName = oldName;
		NewName = newName;
	}

	public string OldName
	{
		// A null stored name reads back as an empty string, and so does NewName.
		get { return m_OldName ?? string.Empty; }
		set { m_OldName = value; }
	}

	public string NewName
	{
		get { return m_NewName ?? string.Empty; }
		set { m_NewName = value; }
	}
}
}
