/*
 * Extension helpers that convert between enum values, member names, DescriptionAttribute text and
 * strings. AsEnum first parses text as a member name and, if that throws, treats it as an integer.
 * The integer is mapped to a name through GetStringValue and parsed again by a recursive call.
 * GetEnumValues and GetEnumNames ignore the instance they extend and list the members of T.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;

namespace DesktopApiWrapper
{
    /// <summary>
    /// Provides methods to extend Enumerations.
    /// </summary>
    public static class EnumMethods
    {
        /// <summary>
        /// Gets the enum string value.
        /// </summary>
        /// <param name="value">The value to convert to a string.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "Reviewed. Suppression is OK here.")]
        public static string GetStringValue<T>(this int value)
        {
            // Enum.GetName returns null when no member of T has this value, and throws
            // ArgumentException when T is not an enum type.
            return System.Enum.GetName(typeof(T), value);
        }

        /// <summary>
        /// The extended instance only anchors the extension; the values come from T alone, so T
        /// need not match the type of the instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed. Suppression is OK here.")]
        public static IEnumerable<int> GetEnumValues<T>(this System.Enum en)
        {
            var values = System.Enum.GetValues(typeof(T));
            // The foreach unboxes each value to int, which throws InvalidCastException when T's
            // underlying type is not int, for example a byte-based enum.
            foreach (int value in values)
            {
                // Being an iterator, the body, including Enum.GetValues, runs only when the caller
                // starts enumerating, so a bad T fails there rather than at the call.
                yield return value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed. Suppression is OK here.")]
        public static IEnumerable<string> GetEnumNames<T>(this System.Enum en)
        {
            var values = System.Enum.GetNames(typeof(T));
            foreach (string value in values)
            {
                yield return value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed. Suppression is OK here.")]
        public static string ToDescription(this System.Enum en)
        {
            Type type = en.GetType();
            // For a combined flags value or an undefined number, ToString gives text such as "A,
            // B" or digits that names no member, so memInfo is empty and that text is returned.
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo.Length > 0)
            {
                // Only the first DescriptionAttribute on the member is used; a member without one
                // falls back to ToString below.
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs.Length > 0)
                {
                    DescriptionAttribute attr = (DescriptionAttribute)attrs[0];
                    return attr.Description;
                }
            }
            return en.ToString();
        }

        /// <summary>
        /// Converts string representation of an enum to its explict Enum type.
        /// </summary>
        /// <param name="value">The string value to convert.</param>
        /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
        /// <returns></returns>
        public static T AsEnum<T>(this string value, bool ignoreCase = true)
        {
            // Null, empty and whitespace-only strings all raise ArgumentNullException.
            if (String.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException("value");
            }

            Type type = typeof(T);
            // T has no enum constraint, so this is checked at run time.
            if (!type.IsEnum)
            {
                throw new InvalidOperationException(
                    string.Format("Value '{0}' is not an enumerated type.", value));
            }

            var modifiedValue = value.Trim();
            try
            {
                return (T)System.Enum.Parse(type, modifiedValue, ignoreCase);
            }
            catch
            {
                // assume we have a numeric type here
                int tempValue;
                var isNumeric = Int32.TryParse(modifiedValue, out tempValue);
                if (isNumeric)
                {
                    // If the number names no member, GetStringValue returns null and the recursive
                    // call throws ArgumentNullException instead of the parse error.
                    return AsEnum<T>(tempValue.GetStringValue<T>(), ignoreCase);
                }
                else
                {
                    // Rethrows the original exception from Enum.Parse with its stack intact.
                    throw;
                }
            }
        }

        public static LinkOptionsEnum AsLinkOptionsEnum(this string value)
        {
            return AsEnum<LinkOptionsEnum>(value);
        }
    }
}
