/*
 * Callback signature for a rejected replace of an open order, which is passed as a COM interface.
 */
namespace MBTORDERSLib
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnReplaceRejectedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnReplaceRejectedEventHandler([In][MarshalAs(UnmanagedType.Interface)] MiroliaOpenOrder pOrd);
}
