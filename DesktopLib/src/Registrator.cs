using System;
using System.Collections.Generic;

namespace DesktopLib
{
    public static class Registrator
    {
        private const int NotFound = -1;
        /// <summary>
        /// Keys are random GUIDs and values are ids; each id maps to at most one key, because
        /// Register returns the existing key before adding.
        /// </summary>
        private static readonly Dictionary<Guid, int> sm_Registrations = new Dictionary<Guid, int>();

        /// <summary>
        /// Registers the specified id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The registeration object.</returns>
        public static Guid Register(string id)
        {
            // A null string converts to 0 and registers id 0; non-numeric text throws
            // FormatException, and values outside the int range throw OverflowException.
            return Register(Convert.ToInt32(id));
        }

        /// <summary>
        /// Registers the specified id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The registeration object.</returns>
        public static Guid Register(int id)
        {
            // Negative ids are rejected so that NotFound (-1) from GetId can never be mistaken for
            // a registered id.
            if (id < 0)
            {
                throw new ArgumentOutOfRangeException(string.Format(
                    "Unable to register id '{0}.' Must not be less than zero.", id));
            }

            // see if we already have this
            foreach (var kvp in sm_Registrations)
            {
                // This is a linear scan by value. Calling Register twice with the same id returns
                // the same key until Clear is called.
                if (kvp.Value == id)
                    return kvp.Key;
            }

            // doesn't already exist.  create a new one.
            var newId = Guid.NewGuid();
            sm_Registrations.Add(newId, id);
            return newId;
        }

        /// <summary>
        /// Gets the id that was registered with the specified guid.  Use 
        /// <code>ContainsId</code> to determine if an id is registered.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <returns>The registered id associated with the GUid.</returns>
        public static int GetId(string guid)
        {
            Guid g;
            // Malformed text throws, but a well-formed GUID that was never issued returns NotFound
            // instead.
            if (!Guid.TryParse(guid, out g))
            {
                throw new ArgumentException(string.Format(
                    "The identifier '{0}' is not a valid identifier.", guid));
            }
            return GetId(g);
        }

        /// <summary>
        /// Gets the id that was registered with the specified guid.  Use 
        /// <code>ContainsId</code> to determine if an id is registered.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <returns>The registered id associated with the GUid.</returns>
        public static int GetId(Guid guid)
        {
            int id;
            // An unknown key gives -1 rather than an exception.
            if (!sm_Registrations.TryGetValue(guid, out id))
                return NotFound;
            else
                return id;
        }

        /// <summary>
        /// Determines whether the specified Id is registered.
        /// </summary>
        /// <param name="id">The identifier of the device.</param>
        /// <returns>
        ///   <c>true</c> if the specified id is registered; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsId(int id)
        {
            // A negative id throws here instead of returning false.
            if (id < 0)
            {
                throw new ArgumentOutOfRangeException(string.Format(
                    "Id '{0}' in invalid: It must not be less than zero.",id));
            }
            foreach (var kvp in sm_Registrations)
            {
                if (kvp.Value == id)
                    return true;
            }
            return false;
        }

        public static int Count
        {
            get
            {
                return sm_Registrations.Count;
            }
        }

        public static void Clear()
        {
            // After clearing, registering an id again hands out a new key, and keys issued earlier
            // resolve to NotFound.
            sm_Registrations.Clear();
        }
    }
}
