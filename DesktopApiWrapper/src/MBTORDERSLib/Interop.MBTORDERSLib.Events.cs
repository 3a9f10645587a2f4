/*
 * Delegate types give the signatures that handlers for the order client's account, order,
 * connection, history and position events must match. Each carries a TypeIdentifier with its own
 * scope GUID, different from the one used in MBTCOMLib, plus its full name, so the runtime can
 * treat it as equivalent to any type declared with that same pair. Arguments are COM interface
 * pointers marshaled as interfaces, except for the connect and close events, which pass a plain
 * 32-bit code.
 */
using System.Runtime.InteropServices;

namespace MBTORDERSLib
{
    /// <summary>
    /// The account loading, loaded, unavailable, balance-update and default-change events all pass
    /// the MiroliaAccount involved; a handler that keeps it holds a runtime callable wrapper, which
    /// keeps the COM object alive until released.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnAccountLoadedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnAccountLoadedEventHandler([In, MarshalAs(UnmanagedType.Interface)] MiroliaAccount pAcct);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnAccountLoadingEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnAccountLoadingEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaAccount pAcct);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnAccountUnavailableEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnAccountUnavailableEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaAccount pAcct);
    /// <summary>
    /// Acknowledge, cancel-placed, cancel-rejected and execute events all pass the MiroliaOpenOrder
    /// involved, so their handlers share one parameter shape.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnAcknowledgeEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnAcknowledgeEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaOpenOrder pOrd);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnBalanceUpdateEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnBalanceUpdateEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaAccount pAcct);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnCancelPlacedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnCancelPlacedEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaOpenOrder pOrd);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnCancelRejectedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnCancelRejectedEventHandler([In, MarshalAs(UnmanagedType.Interface)] MiroliaOpenOrder pOrd);
    /// <summary>
    /// lErrorCode is an int passed in by value, and nothing here gives its values a meaning;
    /// OnConnect below has the same shape.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnCloseEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnCloseEventHandler([In] int lErrorCode);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnConnectEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnConnectEventHandler([In] int lErrorCode);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnDefaultAccountChangedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnDefaultAccountChangedEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaAccount pAcct);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnExecuteEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnExecuteEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaOpenOrder pOrd);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnHistoryAddedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnHistoryAddedEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaOrderHistory pHist);
    /// <summary>
    /// No arguments are passed, so the handler learns only that the event fired.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnLogonSucceedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnLogonSucceedEventHandler();
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnPositionAddedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnPositionAddedEventHandler([In, MarshalAs(UnmanagedType.Interface)] MiroliaPosition pPos);
    /// <summary>
    /// The added and removed events share one signature taking the MiroliaPositionStrategyGroup
    /// involved.
    /// </summary>
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnPositionStrategyGroupAddedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnPositionStrategyGroupAddedEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaPositionStrategyGroup pGroup);
    [TypeIdentifier("f7ea9866-b7e4-4372-8662-b8998a4c2dec", "MBTORDERSLib._IMiroliaOrderClientEvents_OnPositionStrategyGroupRemovedEventHandler")]
    public delegate void _IMiroliaOrderClientEvents_OnPositionStrategyGroupRemovedEventHandler([In, MarshalAs(UnmanagedType.Interface)] MiroliaPositionStrategyGroup pGroup);
}
