/*
 * Callback signature for a position strategy group update notification.
 */
namespace MBTORDERSLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The scope GUID plus this name let the runtime treat identically identified declarations as
    /// one type.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnPositionStrategyGroupUpdatedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnPositionStrategyGroupUpdatedEventHandler([In][MarshalAs(UnmanagedType.Interface)] MiroliaPositionStrategyGroup pGroup);
}
