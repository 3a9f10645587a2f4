/*
 * Integer connection-state codes, identified to COM by their Guid and type identifier.
 */
namespace MBTQUOTELib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("327186E2-2060-4782-ABC6-D2A6D942121B")]
    [TypeIdentifier("13f76618-d199-4485-8c95-dc524958686c", "MBTQUOTELib.enumConnectionState")]
    public enum enumConnectionState
    {
        /// <summary>
        /// With csILG at -1, csDisconnected is 0 and csMAX is 6.
        /// </summary>
        csILG = -1,
        csDisconnected,
        csConnecting,
        csConnected,
        csLoggingIn,
        csLoggedIn,
        csIndeterminate,
        csMAX
    }
}
