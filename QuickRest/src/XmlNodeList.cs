using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace QuickRest
{
    /// <summary>
    /// The nodes that XmlNode returns for Nodes, SelectAll and SelectChildren, one XmlNode for each
    /// element, in document order.
    /// </summary>
    public sealed class XmlNodeList : ReadOnlyCollection<XmlNode>
    {
        public XmlNodeList(IEnumerable<XElement> elements)
            : base(elements.Select(element => new XmlNode(element)).ToList())
        {
        }
    }
}
