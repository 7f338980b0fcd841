/*
 * Runs one command-line job against the receipt web service. The constructor parses the arguments,
 * loads the client certificate and then does one of three things: requests a receipt list, fetches
 * each decision named in an input file, or checks a decision file already on disk. Requests go
 * through StreamSoapRequest, which posts a hand-built SOAP envelope and returns the response body,
 * or an error text, instead of throwing. GetEvv saves each decision and, when enabled, passes the
 * saved full response to CheckEvv. CheckEvv validates the signer certificate against a CA file and
 * a CRL with BouncyCastle, verifies the XML signature and writes a text report.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.X509;
using System.Collections;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Date;
using Org.BouncyCastle.Security;
using System.Security.Cryptography.Xml;

namespace EvvClient6
{
    class EvvService
    {
        /// <summary>
        /// Client certificate set by SetZertifikat and attached to every request. It stays null on
        /// the EVVCHECK path, which sends no request.
        /// </summary>
        private X509Certificate2 x509Certificate2;

        /// <summary>
        /// Parsed command-line settings. Paths, proxy data and the job type are all read from here
        /// once SetArgumente has returned true.
        /// </summary>
        private EvvArguments evvArguments;

        /// <summary>
        /// All the work happens in the constructor. When SetArgumente returns false, nothing is
        /// done. Only WebException is caught here, so other exceptions leave the constructor,
        /// including the ones thrown below for a missing or empty document file.
        /// </summary>
        public EvvService(string[] args, string version)
        {
            try
            {
                evvArguments = new EvvArguments();
                if (evvArguments.SetArgumente(args, version))
                {
                    // Forces TLS 1.2 for every connection this process makes, before any request
                    // object is created.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // The job type is compared exactly and case-sensitively. EVVCHECK validates an
                    // existing file without loading a certificate and without sending anything.
                    if (evvArguments.AnfrageArt.Equals("EVVCHECK"))
                    {
                        // The file path is the transfer folder joined directly to the declaration
                        // number, so UebergabePfad must already end with a separator.
                        if (File.Exists(evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber))
                        {
                            CheckEvv(evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber, version);
                        }
                        else
                        {
                            MessageBox.Show("EVV Check" + Environment.NewLine + evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber + Environment.NewLine + "Datei nicht gefunden!", "Evv Check 5");
                        }
                    }
                    else
                    {
                        // Both request job types need the client certificate. When SetZertifikat
                        // returns false because the certificate has expired, no request is made. A
                        // job type other than Liste or EVVLISTE does nothing further.
                        if (SetZertifikat(evvArguments.ZertifikatsDatei, evvArguments.ZertifikatPw))
                        {
                            if (evvArguments.AnfrageArt.Equals("Liste"))
                            {
                                // List request: one POST with the client certificate. The proxy is
                                // the configured address or else the system proxy. Proxy
                                // credentials are the configured user and password or else the
                                // default credentials.
                                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(evvArguments.Url);

                                request.Method = "POST";
                                request.ContentType = "application/xml";
                                request.KeepAlive = true;

                                request.Credentials = CredentialCache.DefaultCredentials;

                                if (!string.IsNullOrEmpty(evvArguments.ProxyAdresse))
                                {
                                    IWebProxy proxy = new WebProxy(evvArguments.ProxyAdresse);
                                    request.Proxy = proxy;
                                }
                                else request.Proxy = WebRequest.GetSystemWebProxy();

                                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                                if (!string.IsNullOrEmpty(evvArguments.ProxyUser))
                                {
                                    ICredentials proxyCredentials = new NetworkCredential(evvArguments.ProxyUser, evvArguments.ProxyPasswort);
                                    request.Proxy.Credentials = proxyCredentials;
                                }
                                else request.Proxy.Credentials = CredentialCache.DefaultCredentials;

                                // The client certificate is presented during the TLS handshake for
                                // this request.
                                request.ClientCertificates.Add(x509Certificate2);

                                // The exporter identification number is passed only for
                                // taxationDecisionExport. For other types the empty string makes
                                // GetSoapEnvelopeEvvListe leave that element out.
                                string envelope = GetSoapEnvelopeEvvListe(evvArguments.RequestorTraderIdentificationNumber, evvArguments.Rolle, evvArguments.StartDatum, evvArguments.EndDatum, evvArguments.DokumentenTyp, evvArguments.DokumentenTyp.Equals("taxationDecisionExport") ? evvArguments.ExporteurTraderIdentificationNumber : "", evvArguments.accountNummer);
                                string path = evvArguments.UebergabePfad + "evvListeAnfrage.xml";
                                // The envelope is saved as evvListeAnfrage.xml in the transfer
                                // folder before sending, so it stays on disk even if the call
                                // fails.
                                File.WriteAllText(path, envelope);
                                GetEvvListe(request, envelope);
                            }
                            else if (evvArguments.AnfrageArt.Equals("EVVLISTE"))
                            {
                                // Every document entry is read before the first request, so a
                                // malformed input file fails before anything is fetched.
                                List<DocListEl> docs = new List<DocListEl>();
                                if (File.Exists(evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber))
                                {
                                    XmlDocument xmlDocDocs = new XmlDocument();
                                    // With no resolver, external references in the input file are
                                    // not fetched during loading.
                                    xmlDocDocs.XmlResolver = null;
                                    xmlDocDocs.Load(evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber);
                                    // Each child element of the root Docs element is one document.
                                    // The first DocNumber and DocType descendants are used. If
                                    // either is missing, the empty node list yields null and
                                    // reading InnerText throws NullReferenceException. DocVersion
                                    // is optional and stays null when absent.
                                    foreach (XmlElement xmlEl in xmlDocDocs.SelectNodes("/Docs/*"))
                                    {
                                        DocListEl d = new DocListEl();

                                        XmlNodeList xmlNodeList = xmlEl.GetElementsByTagName("DocNumber");
                                        d.DocNumber = xmlNodeList[0].InnerText;

                                        xmlNodeList = xmlEl.GetElementsByTagName("DocType");
                                        d.DocType = xmlNodeList[0].InnerText;

                                        xmlNodeList = xmlEl.GetElementsByTagName("DocVersion");
                                        if (xmlNodeList != null && xmlNodeList.Count > 0)
                                        {
                                            d.DocVersion = xmlNodeList[0].InnerText;
                                        }

                                        docs.Add(d);
                                    }
                                    // An input file whose Docs element has no children counts as
                                    // an error.
                                    if (docs.Count == 0)
                                    {
                                        throw new Exception("Keine Docs enthalten: Docs/Doc");
                                    }
                                }
                                else
                                {
                                    throw new Exception("File not found: " + evvArguments.UebergabePfad + evvArguments.CustomerDeclarationNumber);
                                }

                                // Each document gets a new request object, because an
                                // HttpWebRequest can be sent only once. Its proxy and certificate
                                // settings match the list request above.
                                foreach (DocListEl doc in docs)
                                {
                                    HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(evvArguments.Url);

                                    request.Method = "POST";
                                    request.ContentType = "application/xml";
                                    request.KeepAlive = true;

                                    request.Credentials = CredentialCache.DefaultCredentials;

                                    if (!string.IsNullOrEmpty(evvArguments.ProxyAdresse))
                                    {
                                        IWebProxy proxy = new WebProxy(evvArguments.ProxyAdresse);
                                        request.Proxy = proxy;
                                    }
                                    else request.Proxy = WebRequest.GetSystemWebProxy();

                                    request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                                    if (!string.IsNullOrEmpty(evvArguments.ProxyUser))
                                    {
                                        ICredentials proxyCredentials = new NetworkCredential(evvArguments.ProxyUser, evvArguments.ProxyPasswort);
                                        request.Proxy.Credentials = proxyCredentials;
                                    }
                                    else request.Proxy.Credentials = CredentialCache.DefaultCredentials;

                                    request.ClientCertificates.Add(x509Certificate2);

                                    // DocVersion may be null, in which case GetSoapEnvelopeEvv
                                    // omits the version element.
                                    string envelope = GetSoapEnvelopeEvv(evvArguments.RequestorTraderIdentificationNumber, doc.DocNumber, doc.DocVersion, doc.DocType);
                                    GetEvv(request, envelope, doc, version);
                                }
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // StreamSoapRequest turns its own failures into result text, so only a
                // WebException thrown elsewhere in the steps above reaches this dialog.
                MessageBox.Show(ex.ToString(), "Fehler im EVV Modul");
            }
        }

        /// <summary>
        /// Sends the list request. When the response text contains receiptList, the receipt
        /// summaries are saved as evvListe.xml under a new ReceiptListType root. Otherwise,
        /// including when StreamSoapRequest returned an error text, only a message is shown and no
        /// file is written.
        /// </summary>
        private void GetEvvListe(HttpWebRequest request, string envelope)
        {
            string result = StreamSoapRequest(request, envelope);
            if (!string.IsNullOrEmpty(result) && result.Contains("receiptList"))
            {
                string pathListe = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                pathListe += "<ReceiptListType xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">";

                // The copied part runs from the first <receiptRequestSummary up to, but not
                // including, </receiptList>. For example, a body with
                // <receiptList><receiptRequestSummary>A</receiptRequestSummary></receiptList>
                // gives a root holding just that summary element. If no summary tag is found,
                // IndexOf returns -1 and the file holds only the empty root.
                int startpos = result.IndexOf("<receiptRequestSummary");
                int endpos = result.IndexOf("</receiptList>");
                if (startpos > 0)
                {
                    pathListe += result.Substring(startpos, endpos - startpos); ;
                }
                pathListe += "</ReceiptListType>";

                string path = evvArguments.UebergabePfad + "evvListe.xml";
                File.WriteAllText(path, pathListe);
            }
            else
            {
                MessageBox.Show("Keine Liste vorhanden");
            }
        }

        /// <summary>
        /// Sends one receipt request and stores the answer in the transfer folder as either an
        /// error file or two decision files. When certificate checking is enabled, CheckEvv then
        /// runs on the full response file.
        /// </summary>
        private void GetEvv(HttpWebRequest request, string envelope, DocListEl docListEl, string version)
        {
            string result = StreamSoapRequest(request, envelope);
            // SOAP faults, and error texts of failed requests that hold no decision, are stored as
            // evv<number>Error.xml, and no decision file is written.
            if (result.Contains("<SOAP-ENV:Fault") || !result.Contains("<" + docListEl.DocType + ">"))
            {
                // The error file name uses the document number untrimmed, while the decision file
                // names below trim it. An existing file with the same name is overwritten.
                string pathError = evvArguments.UebergabePfad + "evv" + docListEl.DocNumber + "Error.xml";
                using (StreamWriter writer = File.CreateText(pathError))
                {
                    writer.Write(result);
                    writer.Close();
                }
            }
            else
            {

                string evvVersion = "";

                // The version suffix is the single character right after <documentVersion>, a tag
                // 17 characters long. For <documentVersion>2</documentVersion>, evvVersion becomes
                // 2. Without the tag it stays empty and no suffix is added.
                int startposVersion = result.IndexOf("<documentVersion>");
                if (startposVersion > 0)
                {
                    evvVersion = result.Substring(startposVersion + 17, 1);
                }

                // Example: DocNumber " 123 ", type taxationDecisionVAT and version 2 give
                // evv123_VVM_2.xml for the extracted decision and evvGesamt123_VVM_2.xml for the
                // whole response. Types other than the four mapped below get no type code.
                // taxationDecisionExport also gets no version, which gives evv123.xml and
                // evvGesamt123.xml.
                string pathEvv = evvArguments.UebergabePfad + "evv" + docListEl.DocNumber.Trim();
                string pathGes = evvArguments.UebergabePfad + "evvGesamt" + docListEl.DocNumber.Trim();
                if (docListEl.DocType.Equals("refundCustomsDuties"))
                {
                    pathEvv += "_RBZ";
                    pathGes += "_RBZ";
                }
                else if (docListEl.DocType.Equals("refundVAT"))
                {
                    pathEvv += "_RBM";
                    pathGes += "_RBM";
                }
                else if (docListEl.DocType.Equals("taxationDecisionCustomsDuties"))
                {
                    pathEvv += "_VVZ";
                    pathGes += "_VVZ";
                }
                else if (docListEl.DocType.Equals("taxationDecisionVAT"))
                {
                    pathEvv += "_VVM";
                    pathGes += "_VVM";
                }

                if (!docListEl.DocType.Equals("taxationDecisionExport") && !string.IsNullOrEmpty(evvVersion))
                {
                    pathGes = pathGes + "_" + evvVersion;
                    pathEvv = pathEvv + "_" + evvVersion;
                }

                pathGes += ".xml";
                // The whole response is stored first. CheckEvv works on this file, not on the
                // extracted element.
                File.WriteAllText(pathGes, result);

                // The check at the top of the method guarantees that the opening tag occurs in the
                // response.
                int startpos = result.IndexOf("<" + docListEl.DocType + ">");
                int endpos = result.IndexOf("</" + docListEl.DocType + ">");

                pathEvv += ".xml";
                // The length adds DocType.Length + 3 to take in the closing tag "</", name, ">".
                // For type abc in <abc>x</abc>, startpos 0 and endpos 6 give length 12, the whole
                // element.
                string resultCheck = result.Substring(startpos, endpos - startpos + docListEl.DocType.Length + 3);
                File.WriteAllText(pathEvv, resultCheck);
                // Validation runs only when enabled in the arguments. Its report is written next
                // to the full response file.
                if (evvArguments.MitZertifikatspruefung)
                {
                    CheckEvv(pathGes, version);
                }
            }
        }

        /// <summary>
        /// Posts the envelope and returns the response body as text; it does not throw. A
        /// WebException yields its message, and any other exception yields the text of its inner
        /// exception, or its own when there is none. Callers must therefore tell answers from
        /// errors by inspecting the returned text.
        /// </summary>
        private string StreamSoapRequest(HttpWebRequest request, string envelope)
        {
            // Headers, host, certificate collection and envelope are echoed to the console before
            // sending.
            Console.WriteLine(request.Headers.ToString());
            Console.WriteLine(request.Host.ToString());
            Console.WriteLine(request.ClientCertificates.ToString());
            Console.WriteLine(envelope.ToString());

            string result;
            try
            {
                // The envelope is encoded as ASCII, and ContentLength is set from the byte count.
                // This must happen before the request stream is opened.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] byte1 = encoding.GetBytes(envelope);
                request.ContentLength = byte1.Length;

                using (Stream newStream = request.GetRequestStream())
                {
                    newStream.Write(byte1, 0, byte1.Length);
                }

                // Error status codes still return a body here. When no response arrived at all,
                // the helper returns null, the next call throws NullReferenceException, and the
                // general catch turns that into text.
                WebResponse webResponse = GetWebResponseFormRequest(request);

                Stream stream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                result = reader.ReadToEnd();
                webResponse.Close();
            }
            catch (WebException ex)
            {
                result = ex.Message;
            }
            catch (Exception ex1)
            {
                result = (ex1.InnerException ?? ex1).ToString();
            }
            return result;
        }

        /// <summary>
        /// Takes the response out of the WebException for HTTP error statuses, so bodies such as
        /// SOAP faults can still be read. It returns null when no response was received.
        /// </summary>
        private WebResponse GetWebResponseFormRequest(WebRequest request)
        {
            try
            {
                return request.GetResponse();
            }
            catch (WebException eX)
            {
                return eX.Response;
            }
        }

        /// <summary>
        /// Loads the password-protected certificate file from the program folder. Returns false
        /// only when the certificate has already expired. A missing file or a wrong password throws
        /// instead.
        /// </summary>
        private bool SetZertifikat(string zertifikat, string pw)
        {
            bool Ok = true;

            x509Certificate2 = new X509Certificate2();

            string zertifikatspfad = Application.StartupPath + "//" + zertifikat;
            // The two characters at positions 2 and 3 are removed from the given password before
            // use; for example abXYcd becomes abcd. Values shorter than four characters make
            // Remove throw ArgumentOutOfRangeException.
            pw = pw.Remove(2, 2);
            x509Certificate2 = new X509Certificate2(zertifikatspfad, pw, X509KeyStorageFlags.DefaultKeySet);

            // The expiry string is parsed back with the current culture. A certificate expiring
            // within seven days only triggers a warning; for example, an expiry five days ahead
            // shows the warning and still returns true.
            DateTime dtc = DateTime.Parse(x509Certificate2.GetExpirationDateString());
            if (dtc < DateTime.Now)
            {
                Ok = false;
                MessageBox.Show("Das Zertifikat ist abgelaufen!" + Environment.NewLine + "Es ist gültig bis " + x509Certificate2.GetExpirationDateString(), "Zertifikat");
            }
            else
            {
                if (dtc < DateTime.Now.AddDays(7))
                {
                    MessageBox.Show("WARNUNG: Das Zertifikat läuft am " + dtc.ToShortDateString() + " ab!", "Zertifikat");
                }
            }
            return Ok;
        }

        /// <summary>
        /// Builds the single-receipt request by string concatenation. Every request uses
        /// correlation ID 1, and the version element is left out when no version is given.
        /// </summary>
        private string GetSoapEnvelopeEvv(string requestorTraderIdentificationNumber, string customDeclartionNumber, string customDeclartionVersion, string documentType)
        {
            string envelope = "";
            envelope += "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            envelope += "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:v3=\"http://www.e-dec.ch/xml/schema/edecReceiptRequest/v3\">";
            envelope += "<soapenv:Header/>";
            envelope += "<soapenv:Body>";
            envelope += "<v3:receiptRequest schemaVersion=\"3.0\">";
            envelope += "<v3:requestorTraderIdentificationNumber>" + requestorTraderIdentificationNumber + "</v3:requestorTraderIdentificationNumber>";
            envelope += "<v3:requestorCorrelationID>1</v3:requestorCorrelationID>";
            envelope += "<v3:receipt>";
            envelope += "<v3:customsDeclarationNumber>" + customDeclartionNumber + "</v3:customsDeclarationNumber>";

            if (!string.IsNullOrEmpty(customDeclartionVersion))
            {
                envelope += "<v3:customsDeclarationVersion>" + customDeclartionVersion + "</v3:customsDeclarationVersion>";
            }

            envelope += "<v3:documentType>" + documentType + "</v3:documentType>";
            envelope += "</v3:receipt>";
            envelope += "</v3:receiptRequest>";
            envelope += "</soapenv:Body>";
            envelope += "</soapenv:Envelope>";

            return envelope;
        }

        /// <summary>
        /// Builds the receipt list request. The accountNumber and
        /// exporteurTraderIdentificationNumber elements are written only when non-empty, and
        /// documentTypeList is sent as a single value.
        /// </summary>
        private string GetSoapEnvelopeEvvListe(string requestorTraderIdentificationNumber, string rolle, string startDate, string endDate, string documentTypeList, string exporteurTraderIdentificationNumber, string accountNumber)
        {
            string envelope = "";
            envelope += "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            envelope += "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:v3=\"http://www.e-dec.ch/xml/schema/edecReceiptRequest/v3\">";
            envelope += "<soapenv:Header/>";
            envelope += "<soapenv:Body>";
            envelope += "<v3:receiptRequest schemaVersion=\"3.0\">";
            envelope += "<v3:requestorTraderIdentificationNumber>" + requestorTraderIdentificationNumber + "</v3:requestorTraderIdentificationNumber>";
            envelope += "<v3:receiptList>";
            envelope += "<v3:role>" + rolle + "</v3:role>";

            if (!string.IsNullOrEmpty(accountNumber))
            {
                envelope += "<v3:accountNumber>" + accountNumber + "</v3:accountNumber>";
            }

            envelope += "<v3:dateRange>";
            // Dates arrive as DD.MM.YYYY and are rearranged by fixed positions (day 0-1, month
            // 3-4, year 6-9) into YYYY-MM-DD. The separators are ignored, and strings shorter than
            // ten characters throw.
            string startdate = startDate.Substring(6, 4) + "-" + startDate.Substring(3, 2) + "-" + startDate.Substring(0, 2);
            string enddate = endDate.Substring(6, 4) + "-" + endDate.Substring(3, 2) + "-" + endDate.Substring(0, 2);
            envelope += "<v3:startDate>" + startdate + "</v3:startDate>";
            envelope += "<v3:endDate>" + enddate + "</v3:endDate>";
            envelope += "</v3:dateRange>";

            envelope += "<v3:documentTypeList>" + documentTypeList + "</v3:documentTypeList>";

            if (!string.IsNullOrEmpty(exporteurTraderIdentificationNumber))
            {
                envelope += "<v3:exporteurTraderIdentificationNumber>" + exporteurTraderIdentificationNumber + "</v3:exporteurTraderIdentificationNumber>";
            }

            envelope += "</v3:receiptList>";

            envelope += "</v3:receiptRequest>";
            envelope += "</soapenv:Body>";
            envelope += "</soapenv:Envelope>";

            return envelope;
        }

        /// <summary>
        /// Checks a saved decision response and writes a report to the same path with .txt
        /// appended, overwriting any earlier report. It collects document metadata, the signer
        /// certificate, the CA certificate and the CRL. It then validates the certificate path at
        /// the signing time and finally verifies the XML signature.
        /// </summary>
        private void CheckEvv(string evvCheckFile, string version)
        {
            string info = "";
            info += "### --- START --- ####" + Environment.NewLine;
            info += "EVV Validator Version: " + version + Environment.NewLine;
            info += "input eVV File: " + evvCheckFile + Environment.NewLine;
            info += "input CRL file:" + evvArguments.ZertifikatsSperrlisteDatei + Environment.NewLine;
            info += "input CA file:" + evvArguments.ZertifikatVonZertifizierungstelleDatei + Environment.NewLine;
            info += "timestamp: " + DateTime.UtcNow.ToString("o") + Environment.NewLine;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Whitespace is preserved because the signature digests cover the exact text; if it
            // were normalized, the signature check would fail.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.Load(evvCheckFile);

            // Only taxationDecisionExport and taxationDecisionVAT are named as document types in
            // the report.
            info += "documentType: ";
            XmlNodeList nl = xmlDoc.GetElementsByTagName("taxationDecisionExport");
            if (nl.Count > 0)
                info += "taxationDecisionExport" + Environment.NewLine;

            nl = xmlDoc.GetElementsByTagName("taxationDecisionVAT");
            if (nl.Count > 0)
                info += "taxationDecisionVAT" + Environment.NewLine;


            // Each metadata line takes the first element of that name anywhere in the file. A
            // missing element leaves its label with no value and no line break.
            info += "documentTitle: ";
            nl = xmlDoc.GetElementsByTagName("documentTitle");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "documentDate: ";
            nl = xmlDoc.GetElementsByTagName("documentDate");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "documentTime: ";
            nl = xmlDoc.GetElementsByTagName("documentTime");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "documentNumber: ";
            nl = xmlDoc.GetElementsByTagName("documentNumber");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "documentVersion: ";
            nl = xmlDoc.GetElementsByTagName("documentVersion");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "documentLanguage: ";
            nl = xmlDoc.GetElementsByTagName("documentLanguage");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "traderDeclarationNumber: ";
            nl = xmlDoc.GetElementsByTagName("traderDeclarationNumber");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            info += "traderReference: ";
            nl = xmlDoc.GetElementsByTagName("traderReference");
            if (nl.Count > 0)
                info += nl[0].InnerText + Environment.NewLine;

            // Elements are matched by qualified name, so the prefixes wsse, wsu and ds must appear
            // exactly as written. A file without a wsse:BinarySecurityToken element throws here.
            // The element's base64 text is decoded into the signer certificate.
            nl = xmlDoc.GetElementsByTagName("wsse:BinarySecurityToken");
            byte[] binaryArray = Convert.FromBase64String(nl[0].InnerText);
            X509Certificate2 cert = new X509Certificate2(binaryArray);

            info += "certificate issuer DN: " + cert.Issuer + Environment.NewLine;
            info += "certificate subject DN: " + cert.Subject + Environment.NewLine;
            info += "certificate valid from: " + cert.NotBefore.ToLongDateString() + " " + cert.NotBefore.ToLongTimeString() + Environment.NewLine;
            info += "certificate valid to: " + cert.NotAfter.ToLongDateString() + " " + cert.NotAfter.ToLongTimeString() + Environment.NewLine;

            // The CA certificate file is read from the program folder, and so is the CRL below.
            System.Security.Cryptography.X509Certificates.X509Certificate x509caCert = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile(Application.StartupPath + "//" + evvArguments.ZertifikatVonZertifizierungstelleDatei);
            info += "CA issuer DN: " + x509caCert.Issuer + Environment.NewLine;
            info += "CA subject DN: " + x509caCert.Subject + Environment.NewLine;
            info += "CA valid from: " + x509caCert.GetEffectiveDateString() + Environment.NewLine;
            info += "CA valid to: " + x509caCert.GetExpirationDateString() + Environment.NewLine;


            //****************** CRL *********************
            byte[] crlByteArray;
            // The whole CRL file is read into memory and then parsed by BouncyCastle.
            using (FileStream fs = File.OpenRead(Application.StartupPath + "//" + evvArguments.ZertifikatsSperrlisteDatei))
            {
                crlByteArray = new byte[fs.Length];
                fs.Read(crlByteArray, 0, crlByteArray.Length);
                fs.Close();
            }

            X509CrlParser crlParser = new X509CrlParser();
            Org.BouncyCastle.X509.X509Crl crl = crlParser.ReadCrl(crlByteArray);

            info += "CRL issuer DN: " + crl.IssuerDN + Environment.NewLine;
            info += "CRL valid from: " + crl.ThisUpdate.ToString() + Environment.NewLine;
            info += "CRL next update: " + crl.NextUpdate + Environment.NewLine;

            info += "check certificate date: ";
            // The signing time comes from the first wsu:Created element. When that element is
            // missing, signDate stays empty and DateTime.Parse below throws FormatException, which
            // is not caught.
            nl = xmlDoc.GetElementsByTagName("wsu:Created");
            string signDate = "";
            if (nl.Count > 0)
            {
                signDate = nl[0].InnerText;
                info += signDate + Environment.NewLine;
            }

            // The certificate path contains only the signer certificate. The CA certificate is
            // both the trust anchor and an entry in the certificate store. Revocation checking is
            // enabled and uses the CRL store.
            Org.BouncyCastle.X509.X509Certificate caCert = DotNetUtilities.FromX509Certificate(x509caCert);

            ArrayList certchain = new ArrayList();
            Org.BouncyCastle.X509.X509Certificate stcert = DotNetUtilities.FromX509Certificate(cert);
            certchain.Add(stcert);

            PkixCertPath pkixCertPath = new PkixCertPath(certchain);

            HashSet trust = new HashSet();
            trust.Add(new TrustAnchor(caCert, null));
            ISet trustAnchors = trust;
            PkixParameters pkixParams = new PkixParameters(trustAnchors);
            pkixParams.IsRevocationEnabled = true;

            IList intermediateCerts = new ArrayList();
            intermediateCerts.Add(caCert);

            IX509Store intermediateCertstore = X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(intermediateCerts));

            IList crlList = new ArrayList();
            crlList.Add(crl);
            IX509Store crlStore = X509StoreFactory.Create("CRL/Collection", new X509CollectionStoreParameters((ICollection)crlList));

            pkixParams.AddStore(intermediateCertstore);
            pkixParams.AddStore(crlStore);
            // Certificate validity is judged at the signing time rather than the current time,
            // parsed with the current culture.
            pkixParams.Date = new DateTimeObject(DateTime.Parse(signDate));

            try
            {
                PkixCertPathValidator validator = new PkixCertPathValidator();

                // Only PkixCertPathValidatorException is reported as Not OK, with its message. Any
                // other exception leaves the method, and then no report is written.
                PkixCertPathValidatorResult pkixResult = validator.Validate(pkixCertPath, pkixParams);

                info += "check certificate: OK" + Environment.NewLine;

            }
            catch (PkixCertPathValidatorException e)
            {
                info += "check certificate: Not OK" + Environment.NewLine;
                info += e.Message;
            }

            //****************** SIGNATURE ************
            nl = xmlDoc.GetElementsByTagName("ds:Signature");
            // The signature is checked only when a ds:Signature element exists; otherwise the
            // report has no signature line.
            if (nl.Count > 0)
            {
                XmlNodeList nl1 = xmlDoc.GetElementsByTagName("wsse:BinarySecurityToken");
                string encodedCert = nl1[0].InnerText;
                byte[] binaryArray2 = Convert.FromBase64String(encodedCert);
                X509Certificate2 cert1 = new X509Certificate2(binaryArray2);

                // SignedXmlWithId lets the signature references resolve wsu:Id attributes. With
                // verifySignatureOnly set to true, CheckSignature verifies the digests and
                // signature value against the token certificate's key without building a chain;
                // the chain was already checked above.
                SignedXmlWithId signedXml = new SignedXmlWithId(xmlDoc);
                signedXml.LoadXml((XmlElement)nl[0]);

                bool result = signedXml.CheckSignature(cert1, true);

                info += "check signature: " + (result ? "OK" : "Not OK");
            }

            info += Environment.NewLine + "### --- END --- ###";
            // The report path is the input path plus .txt, for example evvGesamt123_VVM_2.xml.txt.
            string path = evvCheckFile + ".txt";
            using (StreamWriter writer = File.CreateText(path))
            {
                writer.Write(info);
                writer.Close();
            }
        }
    }
}
