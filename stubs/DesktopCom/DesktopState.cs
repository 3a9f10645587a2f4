// Stands in for the trading desktop's COM libraries: the desktop's state, kept in a plain XML file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace MBTCOMLib
{
    /// <summary>
    /// Reads the desktop's state when a MiroliaComMgr is created: the file that DESKTOP_STATE_FILE
    /// names, or stubs/desktop.xml. An attribute sets the member of its name; a child element named
    /// after a lookup adds its Key and Value, and one named after a list adds its text. A member the
    /// file doesn't name keeps its type's default.
    /// </summary>
    internal static class DesktopState
    {
        public const string FileVariable = "DESKTOP_STATE_FILE";
        public const string DefaultFile = "stubs/desktop.xml";

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable(FileVariable) ?? DefaultFile; }
        }

        public static XElement Load()
        {
            return XDocument.Load(FilePath).Root;
        }

        public static T Read<T>(XElement element, T target)
        {
            if (element == null)
                return target;

            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite)
                    throw new InvalidDataException(string.Format("The desktop's {0} has no member '{1}'.", target.GetType().Name, attribute.Name.LocalName));
                property.SetValue(target, ToValue(attribute.Value, property.PropertyType));
            }

            // Other child elements belong to the caller, which reads them as items of their own.
            foreach (XElement child in element.Elements())
            {
                PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName);
                object member = property == null ? null : property.GetValue(target);
                if (member is IDictionary)
                {
                    Type[] types = property.PropertyType.GetGenericArguments();
                    ((IDictionary)member)[ToValue((string)child.Attribute("Key"), types[0])] = ToValue((string)child.Attribute("Value"), types[1]);
                }
                else if (member is IList<string>)
                {
                    ((IList<string>)member).Add(child.Value);
                }
            }
            return target;
        }

        /// <summary>
        /// The opposite of Read: every member as an attribute, lookup entry or list item.
        /// </summary>
        public static XElement Write(string name, object source)
        {
            var element = new XElement(name);
            foreach (PropertyInfo property in source.GetType().GetProperties())
            {
                object value = property.GetValue(source);
                if (value is IDictionary)
                {
                    foreach (DictionaryEntry entry in (IDictionary)value)
                        element.Add(new XElement(property.Name, new XAttribute("Key", entry.Key), new XAttribute("Value", entry.Value)));
                }
                else if (value is IList<string>)
                {
                    foreach (string item in (IList<string>)value)
                        element.Add(new XElement(property.Name, item));
                }
                else if (property.CanWrite && value != null)
                {
                    element.Add(new XAttribute(property.Name, value));
                }
            }
            return element;
        }

        /// <summary>
        /// Sets every member back to its type's default and empties every lookup and list.
        /// </summary>
        public static void Clear(object target)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties())
            {
                object value = property.GetValue(target);
                if (value is IDictionary)
                    ((IDictionary)value).Clear();
                else if (value is IList)
                    ((IList)value).Clear();
                else if (property.CanWrite)
                    property.SetValue(target, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
            }
        }

        private static object ToValue(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An indexed property of the desktop, such as prefs.ClosingRoute[market]: an entry the state
    /// doesn't hold reads as its type's default.
    /// </summary>
    public class IndexedProperty<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                return TryGetValue(key, out value) ? value : default(TValue);
            }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// The desktop's collections: counted, indexed, and guarded by LockItems and UnlockItems.
    /// </summary>
    public class MiroliaCollection<T>
    {
        protected readonly List<T> m_Items = new List<T>();

        public int Count
        {
            get { lock (m_Items) return m_Items.Count; }
        }

        public T this[int index]
        {
            get { lock (m_Items) return m_Items[index]; }
        }

        public void LockItems()
        {
            System.Threading.Monitor.Enter(m_Items);
        }

        public void UnlockItems()
        {
            System.Threading.Monitor.Exit(m_Items);
        }

        internal List<T> Snapshot()
        {
            lock (m_Items) return new List<T>(m_Items);
        }

        internal void Add(T item)
        {
            lock (m_Items) m_Items.Add(item);
        }

        internal void Remove(T item)
        {
            lock (m_Items) m_Items.Remove(item);
        }
    }
}
