/*
 * Event data holding one PositionStrategyGroup, assigned only by its constructor through a private
 * setter.
 */
using System;

namespace DesktopApiWrapper
{
public class PositionStrategyGroupEventArgs : EventArgs
{
	public PositionStrategyGroupEventArgs(PositionStrategyGroup positionStrategyGroup)
	{
		PositionStrategyGroup = positionStrategyGroup;
	}
	public PositionStrategyGroup PositionStrategyGroup { get; private set; }
}
}
