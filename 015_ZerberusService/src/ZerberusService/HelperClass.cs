/*
 * Stores an error text in a small XML file. GetInstance returns a lazily created shared instance,
 * and CreateErrorXmlFile builds a document whose single Error element holds the text in an
 * ErrorText attribute.
 */
using ZerberusClient.Properties;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ZerberusService
   {
   public class HelperClass
      {
      private static HelperClass helperClass = null;

      public static HelperClass GetInstance()
         {
         if (helperClass == null)
            {
            helperClass = new HelperClass();
            }
         return helperClass;
         }


      public void CreateErrorXmlFile(string text, string pfad)
         {
         
         XmlDocument doc = new XmlDocument();

         XmlNode node1 = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
         doc.AppendChild(node1);

         XmlNode node2 = doc.CreateElement("Error");

         XmlAttribute attr = doc.CreateAttribute("ErrorText");
         attr.Value = text;
         node2.Attributes.Append(attr);

         doc.AppendChild(node2);

         // pfad is prefixed directly, so it needs a trailing separator: "C:\out\" gives
         // "C:\out\ZerberusError.xml".
         string n = pfad + "ZerberusError.xml";
         if (File.Exists(n))
         {
             File.Delete(n);
         }
         doc.Save(pfad + "ZerberusError.xml");
     }
   }

}
