/*
 * Extension methods that invoke an event delegate only when it is non-null, so raising an event
 * with no subscribers does nothing.
 */
using System;

namespace DesktopApiWrapper
{
    public static class EventManager
    {
        public static void Raise(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null) handler(sender, e);
        }

        public static void Raise<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler != null) handler(sender, e);
        }
    }
}
