/*
 * Event data holding one Position, set only by the constructor.
 */
using System;
namespace DesktopApiWrapper
{
public class PositionEventArgs : EventArgs
{
	public PositionEventArgs(Position position)
	{
		Position = position;
	}
	public Position Position { get; private set; }
}
}
