/*
 * Loads an XML file when constructed; FindNode returns the first XPath match, or null.
 */
using System.Xml;

namespace update
{
    public class XmlFiles : XmlDocument
    {
        public XmlFiles(string path)
        {
            this.Load(path);
        }

        public XmlNode FindNode(string xpath)
        {
            return this.SelectSingleNode(xpath);
        }
    }
}
