// Stand-in for Mono.Xml.SecurityParser: LoadXml parses XML text (with System.Xml) and ToXml gives the
// document element as a System.Security.SecurityElement tree: tag, attributes, child elements in
// document order, and the element's own text. Comments, declarations and processing instructions are
// skipped.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            root = Build(doc.DocumentElement);
        }

        public SecurityElement ToXml() => root;

        static SecurityElement Build(XmlElement e)
        {
            var se = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            var text = new StringBuilder();
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement child) se.AddChild(Build(child));
                else if (n is XmlText || n is XmlCDataSection) text.Append(n.Value);
            }
            string t = text.ToString().Trim();
            if (t.Length > 0) se.Text = SecurityElement.Escape(t);
            return se;
        }
    }
}
