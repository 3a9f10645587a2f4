/*
 * Wraps an XElement as a dynamic object so element data reads like properties. Member reads check
 * the reserved names Name, Parent, Value, Nodes and Xml first, then an attribute, then a child
 * element; a leaf child comes back as its text and any other child as a new wrapper. The calls
 * SelectAll and SelectChildren return an XmlNodeList over descendants or direct children,
 * optionally filtered by name. Value is the only member that can be assigned.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Xml.Linq;

namespace QuickRest
{
    public sealed class XmlNode : DynamicObject
    {
        readonly XElement m_Element;

        public XmlNode(string name)
            :this(new XElement(name))
        {
        }

        public XmlNode(XElement element)
        {
            m_Element = element;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            string name = binder.Name;

            // Reserved names are matched ordinally and case-sensitively and shadow attributes or
            // children of the same name, so an attribute called Value can't be read this way.
            if (string.CompareOrdinal(name, "Name") == 0)
            {
                result = m_Element.Name.LocalName;
                return true;
            }

            if (string.CompareOrdinal(name, "Parent") == 0)
            {
                XElement parent = m_Element.Parent;

                if (parent != null)
                {
                    result = new XmlNode(parent);
                    return true;
                }

                result = null;
                // Returning false makes the member access fail on a root element instead of
                // yielding null.
                return false;
            }

            if (string.CompareOrdinal(name, "Value") == 0)
            {
                result = m_Element.Value;
                return true;
            }

            if (string.CompareOrdinal(name, "Nodes") == 0)
            {
                result = new XmlNodeList(m_Element.Elements());
                return true;
            }

            if (string.CompareOrdinal(name, "Xml") == 0)
            {
                var writer = new StringWriter();
                // SaveOptions.None gives indented output.
                m_Element.Save(writer, SaveOptions.None);
                result = writer.ToString();
                return true;
            }

            // The name converts to an XName without a namespace, and attributes are looked up
            // before children, so an attribute wins over a child element with the same name.
            XAttribute attribute = m_Element.Attribute(name);

            if (attribute != null)
            {
                result = attribute.Value;
                return true;
            }

            // Element returns the first matching child: for <a><b>1</b><b>2</b></a>, a.b yields
            // "1".
            XElement element = m_Element.Element(name);

            if (element != null)
            {
                // A child without sub-elements comes back as a string even if it has attributes,
                // so those attributes can't be reached from this result.
                if (!element.HasElements)
                {
                    result = element.Value;
                    return true;
                }

                result = new XmlNode(element);
                return true;
            }

            // The base returns false, so an unknown name fails the access.
            return base.TryGetMember(binder, out result);
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            string name = binder.Name;
            IEnumerable<XElement> elements;

            if (string.CompareOrdinal(name, "SelectAll") == 0)
            {
                // More than one argument fails the call.
                switch (args.Length)
                {
                    default:
                    {
                        result = false;
                        return false;
                    }
                    case 0:
                    {
                        elements = m_Element.Descendants();
                        break;
                    }
                    case 1:
                    {
                        // The name argument may be any object; its ToString text is the element
                        // name, so it must not be null.
                        elements = m_Element.Descendants(args[0].ToString());
                        break;
                    }
                }

                result = new XmlNodeList(elements);
                return true;
            }

            if (string.CompareOrdinal(name, "SelectChildren") == 0)
            {
                switch (args.Length)
                {
                    default:
                    {
                        result = false;
                        return false;
                    }
                    case 0:
                    {
                        // Direct children only, unlike the all-depth Descendants used by
                        // SelectAll.
                        elements = m_Element.Elements();
                        break;
                    }
                    case 1:
                    {
                        elements = m_Element.Elements(args[0].ToString());
                        break;
                    }
                }

                result = new XmlNodeList(elements);
                return true;
            }

            return base.TryInvokeMember(binder, args, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            string name = binder.Name;

            if (string.CompareOrdinal(name, "Value") == 0)
            {
                // Assigning Value replaces all child nodes with one text node: <a><b/></a> set to
                // 5 becomes <a>5</a>; null clears the content.
                m_Element.Value = value != null ? value.ToString() : string.Empty;
                return true;
            }

            // Other names fall back to the base, which returns false, so attributes and children
            // can't be assigned.
            return base.TrySetMember(binder, value);
        }
    }
}
