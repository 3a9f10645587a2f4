/*
 * Callback signature for a position update, with the position passed in only, as a COM interface.
 */
namespace MBTORDERSLib
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnPositionUpdatedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnPositionUpdatedEventHandler([In][MarshalAs(UnmanagedType.Interface)] MiroliaPosition pPos);
}
