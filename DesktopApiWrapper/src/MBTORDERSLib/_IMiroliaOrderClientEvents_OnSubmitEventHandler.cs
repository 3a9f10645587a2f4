/*
 * Callback signature for an order submission, delivering the open order as an input-only COM
 * interface.
 */
namespace MBTORDERSLib
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnSubmitEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnSubmitEventHandler([In][MarshalAs(UnmanagedType.Interface)] MiroliaOpenOrder pOrd);
}
