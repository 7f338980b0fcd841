/*
 * Extends SignedXml so that signature references can also find elements by a WS-Security wsu:Id
 * attribute. CheckEvv uses it when verifying decision signatures.
 */
using System.Security.Cryptography.Xml;
using System.Xml;

namespace EvvClient6
{
    class SignedXmlWithId : SignedXml
    {
        public SignedXmlWithId(XmlDocument xml) : base(xml)
        {
        }

        public SignedXmlWithId(XmlElement xmlElement) : base(xmlElement)
        {
        }

        /// <summary>
        /// Returns the base lookup's result when it finds one. Otherwise it scans every element
        /// that carries a wsu:Id and compares each value ordinally with the requested id. A second
        /// match returns null, so the reference stays unresolved and signature checking fails
        /// instead of choosing one element.
        /// </summary>
        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            var elem = base.GetIdElement(doc, id);
            if (elem == null)
            {
                const string wsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
                XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                nsManager.AddNamespace("wsu", wsuNamespace);
                XmlNodeList candidates = doc.SelectNodes("//*[@wsu:Id]", nsManager);
                if (candidates == null)
                {
                    return null;
                }
                foreach (XmlNode node in candidates)
                {
                    XmlElement candidate = node as XmlElement;
                    if (candidate == null || !string.Equals(candidate.GetAttribute("Id", wsuNamespace), id, System.StringComparison.Ordinal))
                    {
                        continue;
                    }
                    if (elem != null)
                    {
                        // the referenced Id must identify exactly one element
                        return null;
                    }
                    elem = candidate;
                }
            }
            return elem;
        }
    }
}
