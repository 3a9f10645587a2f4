using System;
using MBTCOMLib;
using MBTQUOTELib;

namespace DesktopApiWrapper
{
/// <summary>
/// Reports which server changed connection state; both enums come from the MIROLIA COM libraries.
/// </summary>
public class HealthUpdateEventArgs : EventArgs
{
	public HealthUpdateEventArgs(enumServerIndex index, enumConnectionState state)
	{
		Index = index;
		State = state;
	}

	public enumServerIndex Index { get; private set; }
	public enumConnectionState State { get; private set; }
}
}
