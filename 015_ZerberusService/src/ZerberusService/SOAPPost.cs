/*
 * Sends one SOAP checkPerson request built from an input XML file and stores the raw response.
 * Everything happens in the constructor: it shows a progress dialog, reads Anfrage records from
 * pfad + inputFile and assembles the envelope as a string. It then parses the string, saves a copy
 * as ZerberusSend.xml, posts it over HTTP and writes the response body to pfad + outputFileName.
 * All paths are plain concatenations, so pfad must end with a separator. Exceptions inside the try
 * block are shown in message boxes instead of being passed to the caller.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CyvavoLib;
using System.IO;
using System.Net;

namespace ZerberusService
    {
    public class SoapPost
    {
        public SoapPost(string url, string pfad, string inputFile, string outputFileName, bool useGoodLink, bool useBadGuy, string version, string benutzerKennung)
        {
            // The dialog is created before the try block, so a failure here is not caught by this
            // method. The dialog shows the version label and the status text "Beginn".
            ProgressDialog progressDialog = new ProgressDialog();
            progressDialog.labelUeber.Text = version;
            progressDialog.Show();
            progressDialog.textBox1.Text = "Beginn";
            progressDialog.Refresh();

            try
            {
                // When the input file does not exist, nothing is sent, no file is written and no
                // message appears.
                if (File.Exists(pfad + inputFile))
                {
                    StringBuilder postRequest = new StringBuilder();

                    postRequest.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    postRequest.Append("<soapenv:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:bin=\"http://www.diehl-informatik.de/Zerberus/binding\">");
                    postRequest.Append("<soapenv:Header/>");
                    postRequest.Append("<soapenv:Body>");
                    postRequest.Append("<bin:checkPerson soapenv:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">");
                    postRequest.Append("<request xsi:type=\"zer:requestType\" xmlns:zer=\"http://www.diehl-informatik.de/Zerberus.xsd1\">");
                    // Booleans are written as "1" or "0", both valid xsd:boolean values.
                    postRequest.Append("<useBadGuy xsi:type=\"xsd:boolean\">" + (useBadGuy ? "1" : "0") + "</useBadGuy>");
                    postRequest.Append("<useGoodLink xsi:type=\"xsd:boolean\">" + (useGoodLink ? "1" : "0") + "</useGoodLink>");

                    postRequest.Append("<authentication xsi:type=\"zer:authenticationType\">");
                    // The version and customer number are inserted verbatim. A value containing <
                    // or & makes the later LoadXml call throw, and that exception ends in the
                    // general catch.
                    postRequest.Append("<version xsi:type=\"xsd:string\">" + version + "</version>");
                    postRequest.Append("<customernr xsi:type=\"xsd:string\">" + benutzerKennung + "</customernr>");
                    postRequest.Append("<reference xsi:type=\"xsd:string\">Ref00</reference>");
                    postRequest.Append("</authentication>");

                    // Only direct children named Anfrage under the root element are read. Each one
                    // becomes one requestrow, and a file with none yields a request without rows.
                    IEnumerable<XElement> requestResult = XElement.Load(pfad + inputFile).Elements("Anfrage");

                    foreach (XElement temp in requestResult)
                    {
                        postRequest.Append("<requestrow xsi:type=\"zer:adressType\">");

                        XElement xmlElement = temp.Element("Name");
                        // FirstNode.ToString() keeps XML markup: text nodes stay escaped, e.g. "A
                        // &amp; B", so the value is reproduced as valid XML. A missing or empty
                        // element gives an empty tag.
                        postRequest.Append("<name xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</name>");

                        // The remaining fields follow the same pattern in a fixed order. Only the
                        // first child node of each element is copied, so any further nodes are
                        // dropped.
                        xmlElement = temp.Element("KundenNummer");
                        postRequest.Append("<custno xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</custno>");

                        xmlElement = temp.Element("Strasse");
                        postRequest.Append("<street xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</street>");

                        xmlElement = temp.Element("Ort");
                        postRequest.Append("<city xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</city>");
                                                
                        xmlElement = temp.Element("Plz");
                        postRequest.Append("<zip xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</zip>");
                                                
                        xmlElement = temp.Element("Land");
                        postRequest.Append("<country xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</country>");

                        xmlElement = temp.Element("FreiText1");
                        postRequest.Append("<ftx xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</ftx>");

                        xmlElement = temp.Element("FreiText2");
                        postRequest.Append("<ftx2 xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</ftx2>");

                        xmlElement = temp.Element("FreiText3");
                        postRequest.Append("<ftx3 xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</ftx3>");

                        xmlElement = temp.Element("FreiText4");
                        postRequest.Append("<ftx4 xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</ftx4>");

                        xmlElement = temp.Element("FreiText5");
                        postRequest.Append("<ftx5 xsi:type=\"xsd:string\">" + (xmlElement != null && xmlElement.FirstNode != null ? xmlElement.FirstNode.ToString() : "") + "</ftx5>");                                                                        

                        postRequest.Append("</requestrow>");
                    }

                    postRequest.Append("</request>");
                    postRequest.Append("</bin:checkPerson>");
                    postRequest.Append("</soapenv:Body>");
                    postRequest.Append("</soapenv:Envelope>");

                    // Parsing the assembled string checks that it is well-formed before anything
                    // is sent. ZerberusSend.xml keeps a copy of the outgoing request and replaces
                    // any earlier one.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(postRequest.ToString());
                    doc.Save(pfad + "ZerberusSend.xml");

                    // Uses the current user's Windows credentials and the system proxy, and
                    // bypasses caches so every run reaches the server.
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

                    webRequest.Credentials = CredentialCache.DefaultCredentials;
                    webRequest.Proxy = WebRequest.GetSystemWebProxy();
                    webRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                    webRequest.ContentType = "application/xml";
                    webRequest.Method = "POST";

                    // The body is the built string, not the saved document. ContentLength is the
                    // UTF-8 byte count, so "Müller" counts seven bytes.
                    byte[] data = Encoding.UTF8.GetBytes(postRequest.ToString());
                    webRequest.ContentLength = data.Length;

                    Stream stream = webRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();

                    // HttpWebRequest throws WebException for HTTP error statuses, so a 500 reply
                    // ends in the first catch and no output file is written.
                    WebResponse webResponse = webRequest.GetResponse();

                    stream = webResponse.GetResponseStream();

                    if (stream != null)
                    {
                    StreamReader sr = new StreamReader(stream);
                    String responseXmlString = sr.ReadToEnd();

                    // The response text is written unchanged, and File.CreateText replaces an
                    // existing file of the same name.
                    using (StreamWriter outfile = File.CreateText(pfad + outputFileName))
                    {
                            outfile.Write(responseXmlString);
                            outfile.Close();
                    }

                        sr.Close();
                        stream.Close();
                    }
                    webResponse.Close();
                }
            }
            catch (WebException e)
            {
                // Both handlers show the full exception text, including the stack trace, and then
                // return normally.
                MessageBox.Show(e.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
