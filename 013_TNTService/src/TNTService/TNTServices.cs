/*
 * Runs one request against a TNT web service, chosen by command-line arguments, and writes the
 * answers to files. The constructor opens a progress window and lets SetArgs check the seven
 * positional arguments and store them in static fields. It then picks a worker by mode: Zoneing
 * sends a signed GET URL, PricingTracking posts the input file once, and Shipping posts it and
 * then fetches follow-up documents by process ID through SendRequest. Every worker reads the input
 * path, URL, proxy and credentials from those fields and writes its current step to the progress
 * window, so SetArgs must succeed before any of them runs. Any exception ends the run with a
 * message box.
 */
namespace TNTService
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Xsl;
    using CyvavoLib;

    internal class TNTServices
    {
        /// <summary>
        /// Path of the input file; SetArgs sets it only when the file exists.
        /// </summary>
        private static string xmlUebergabeDatei;
        /// <summary>
        /// Service endpoint from the second argument; Zoneing uses it as the base of a query URL,
        /// and the other modes post to it.
        /// </summary>
        private static string url;
        /// <summary>
        /// Output path from the third argument; Shipping may rewrite it to the Error.xml name, and
        /// derived file names drop its last four characters as the extension.
        /// </summary>
        private static string xmlResultFile;
        /// <summary>
        /// Proxy address from the fourth argument; an empty string selects the system proxy in
        /// every request builder.
        /// </summary>
        private static string UserProxyAdresse;
        private static string TntUser;
        private static string TntUserPw;
        /// <summary>
        /// One of Pricing, Tracking, ZoneingPostalCode, ZoneingTown or Shipping; SetArgs rejects
        /// anything else.
        /// </summary>
        private static string TntMode;
        /// <summary>
        /// Progress window created by the constructor; workers write their current step into
        /// textBox1 and call Refresh so the text is painted while the thread blocks on network
        /// calls.
        /// </summary>
        private static ProgressDialog oPb;

        /// <summary>
        /// Posts the whole input file to url with a Basic Authorization header built from the
        /// trimmed user name and password, and writes the response text to xmlResultFile; in
        /// Tracking mode it then downloads the document named by the first POD element.
        /// </summary>
        private void PricingTracking()
        {
            StreamReader tr = new StreamReader(xmlUebergabeDatei);

            string readUebergabeFile = tr.ReadToEnd();
            tr.Close();

            oPb.textBox1.Text = "Anfrage";

            HttpWebRequest requestM = (HttpWebRequest)WebRequest.Create(url);
            requestM.Credentials = CredentialCache.DefaultCredentials;

            // An empty proxy argument means the system proxy; otherwise the given address is used,
            // with local addresses bypassed.
            if (UserProxyAdresse.Equals(string.Empty))
            {
                requestM.Proxy = WebRequest.GetSystemWebProxy();
            }
            else
            {
                requestM.Proxy = new WebProxy(UserProxyAdresse, true);
            }

            // NoCacheNoStore makes every call reach the server and keeps the answer out of the
            // local cache.
            RequestCachePolicy policy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            requestM.CachePolicy = policy;
            requestM.Method = "POST";
            requestM.ContentType = "application/x-www-form-urlencoded";

            // Basic scheme: "user:password" as UTF-8 bytes in base64, e.g. "ab:cd" becomes
            // "YWI6Y2Q=".
            string userData = TntUser.Trim() + ":" + TntUserPw.Trim();
            byte[] encData_byte = Encoding.UTF8.GetBytes(userData.ToCharArray());

            requestM.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(encData_byte));

            oPb.textBox1.Text = "Daten senden";
            oPb.Refresh();
            byte[] postBytes;

            // Pricing sends the file content as the raw body; Tracking wraps it as the form field
            // xml_in.
            if (TntMode.Equals("Pricing"))
            {
                postBytes = Encoding.UTF8.GetBytes(readUebergabeFile);
            }
            else
            {
                postBytes = Encoding.UTF8.GetBytes("xml_in=" + readUebergabeFile);
            }

            // ContentLength counts UTF-8 bytes, not characters, and must be set before the request
            // stream is opened.
            requestM.ContentLength = postBytes.Length;
            oPb.textBox1.Text = "Daten empfangen";
            oPb.Refresh();

            Stream oPostStream = requestM.GetRequestStream();
            oPostStream.Write(postBytes, 0, postBytes.Length);
            oPostStream.Close();
            // GetResponse throws a WebException for error status codes, which ends the run in the
            // constructor's handler.
            WebResponse webR = requestM.GetResponse();
            oPostStream = webR.GetResponseStream();

            if (oPostStream != null)
            {
                StreamReader oResponseReader = new StreamReader(oPostStream);
                string responseStr = oResponseReader.ReadToEnd();
                oPb.textBox1.Text = "Daten schreiben";
                oPb.Refresh();

                // File.CreateText overwrites an existing result file.
                using (StreamWriter sw = File.CreateText(xmlResultFile))
                {
                    sw.Write(responseStr);
                    sw.Close();
                }

                oResponseReader.Close();
            }

            if (oPostStream != null)
            {
                oPostStream.Close();
            }

            webR.Close();
            // Only Tracking follows up, and only if the result file exists; a missing or empty POD
            // element leaves just the XML.
            if (TntMode.Equals("Tracking") && File.Exists(xmlResultFile))
            {
                XmlDocument xD = new XmlDocument();
                // A null resolver keeps the loader from fetching external DTDs or entities that
                // the response refers to.
                xD.XmlResolver = null;
                xD.Load(xmlResultFile);
                XmlNodeList xNL = xD.GetElementsByTagName("POD");
                if (xNL.Count > 0)
                {
                    string target = xNL[0].InnerText;

                    if (!string.IsNullOrEmpty(target))
                    {
                        using (WebClient oWebClient = new WebClient())
                        {
                            // Replace changes every ".xml" in the path, e.g. out\res.xml becomes
                            // out\res.pdf.
                            string pdfUrl = xmlResultFile.Replace(".xml", ".pdf");
                            oWebClient.DownloadFile(target, pdfUrl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-step shipping exchange: posts the input file as xml_in, takes the process ID from
        /// the reply, then fetches and saves the result document for it. If the result has no
        /// runtime_error element, each of the CONNOTE, LABEL, MANIFEST and INVOICE sections marked
        /// CREATED is fetched as its own XML file and rendered to HTML with a matching stylesheet.
        /// </summary>
        private void Shipping()
        {
            StreamReader tr = new StreamReader(xmlUebergabeDatei);

            string readUebergabeFile = tr.ReadToEnd();
            tr.Close();

            oPb.textBox1.Text = "Anfrage";

            string responseStr = this.SendRequest("xml_in=" + readUebergabeFile);

            // The process ID is the reply minus its first nine characters, e.g. a 20-character
            // reply yields characters 9 to 19; a reply shorter than nine characters makes
            // Substring throw.
            int pos = responseStr.Length;
            string processID = responseStr.Substring(9, pos - 9);
            string body = "xml_in=GET_RESULT:" + processID;
            string resultDocument = this.SendRequest(body);

            XmlDocument xmlD = new XmlDocument();
            xmlD.XmlResolver = null;
            // LoadXml throws if the result is not well-formed XML, ending the run before anything
            // is written.
            xmlD.LoadXml(resultDocument);

            bool isRuntimeError = false;
            XmlNodeList xNL = xmlD.GetElementsByTagName("runtime_error");
            if (xNL.Count > 0)
            {
                // A runtime error is saved under the result name with its last four characters
                // replaced, e.g. res.xml becomes resError.xml, and the static field keeps this new
                // name.
                pos = xmlResultFile.Length - 4;
                xmlResultFile = xmlResultFile.Substring(0, pos) + "Error.xml";
                isRuntimeError = true;
            }

            using (StreamWriter sw = File.CreateText(xmlResultFile))
            {
                sw.Write(resultDocument);
                sw.Close();
            }

            // Follow-up documents are fetched only for a result without runtime_error.
            if (!isRuntimeError)
            {
                // The stylesheets are loaded from the result file's directory, also when only a file
                // name is given.
                string path = Path.GetDirectoryName(Path.GetFullPath(xmlResultFile));

                xNL = xmlD.GetElementsByTagName("CONNOTE");
                // A section counts only when the first element of that name has a first child
                // whose value is exactly CREATED.
                if (xNL.Count > 0 && xNL[0].FirstChild.Value.Equals("CREATED"))
                {
                    body = "xml_in=GET_CONNOTE:" + processID;
                    resultDocument = SendRequest(body);

                    // Names come from the result name without its last four characters: res.xml
                    // gives resConnnote.xml and then resConnnote.html.
                    pos = xmlResultFile.Length - 4;
                    string filename = xmlResultFile.Substring(0, pos) + "Connnote.xml";

                    using (StreamWriter sw = File.CreateText(filename))
                    {
                        sw.Write(resultDocument);
                        sw.Close();
                    }

                    XslCompiledTransform myXslTrans = new XslCompiledTransform();
                    // connote.xsl must exist in the result file's directory; Load throws
                    // otherwise.
                    myXslTrans.Load(path + "//connote.xsl");

                    string newFilename = filename.Substring(0, filename.Length - 4) + ".html";
                    // Transform reads the saved XML from disk, so the file must be written and
                    // closed first, as the using block above does.
                    myXslTrans.Transform(filename, newFilename);
                }

                // Same steps as for CONNOTE, with GET_LABEL, the Label suffix and label.xsl.
                xNL = xmlD.GetElementsByTagName("LABEL");
                if (xNL.Count > 0 && xNL[0].FirstChild.Value.Equals("CREATED"))
                {
                    body = "xml_in=GET_LABEL:" + processID;
                    resultDocument = SendRequest(body);

                    pos = xmlResultFile.Length - 4;
                    string filename = xmlResultFile.Substring(0, pos) + "Label.xml";

                    using (StreamWriter sw = File.CreateText(filename))
                    {
                        sw.Write(resultDocument);
                        sw.Close();
                    }

                    XslCompiledTransform myXslTrans = new XslCompiledTransform();
                    myXslTrans.Load(path + "//label.xsl");

                    string newFilename = filename.Substring(0, filename.Length - 4) + ".html";
                    myXslTrans.Transform(filename, newFilename);
                }

                // Same steps with GET_MANIFEST, the Manifest suffix and manifest.xsl.
                xNL = xmlD.GetElementsByTagName("MANIFEST");
                if (xNL.Count > 0 && xNL[0].FirstChild.Value.Equals("CREATED"))
                {
                    body = "xml_in=GET_MANIFEST:" + processID;
                    resultDocument = SendRequest(body);

                    pos = xmlResultFile.Length - 4;
                    string filename = xmlResultFile.Substring(0, pos) + "Manifest.xml";

                    using (StreamWriter sw = File.CreateText(filename))
                    {
                        sw.Write(resultDocument);
                        sw.Close();
                    }

                    XslCompiledTransform myXslTrans = new XslCompiledTransform();
                    myXslTrans.Load(path + "//manifest.xsl");

                    string newFilename = filename.Substring(0, filename.Length - 4) + ".html";
                    myXslTrans.Transform(filename, newFilename);
                }

                // Same steps with GET_INVOICE, the Invoice suffix and invoice.xsl.
                xNL = xmlD.GetElementsByTagName("INVOICE");
                if (xNL.Count > 0 && xNL[0].FirstChild.Value.Equals("CREATED"))
                {
                    body = "xml_in=GET_INVOICE:" + processID;
                    resultDocument = SendRequest(body);

                    pos = xmlResultFile.Length - 4;
                    string filename = xmlResultFile.Substring(0, pos) + "Invoice.xml";

                    using (StreamWriter sw = File.CreateText(filename))
                    {
                        sw.Write(resultDocument);
                        sw.Close();
                    }

                    XslCompiledTransform myXslTrans = new XslCompiledTransform();
                    myXslTrans.Load(path + "//invoice.xsl");

                    string newFilename = filename.Substring(0, filename.Length - 4) + ".html";
                    myXslTrans.Transform(filename, newFilename);
                }
            }
        }

        /// <summary>
        /// POST helper for Shipping: sends body form-encoded to url through the configured proxy
        /// and returns the response text, or an empty string when the response has no stream.
        /// Unlike PricingTracking it adds no Authorization header; only the default credentials are
        /// set.
        /// </summary>
        private string SendRequest(string body)
        {
            HttpWebRequest requestM = (HttpWebRequest)WebRequest.Create(url);
            requestM.Credentials = CredentialCache.DefaultCredentials;

            if (UserProxyAdresse.Equals(string.Empty))
            {
                requestM.Proxy = WebRequest.GetSystemWebProxy();
            }
            else
            {
                requestM.Proxy = new WebProxy(UserProxyAdresse, true);
            }

            RequestCachePolicy policy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            requestM.CachePolicy = policy;
            requestM.Method = "POST";
            requestM.ContentType = "application/x-www-form-urlencoded";

            oPb.textBox1.Text = "Daten senden";
            oPb.Refresh();

            // The body is sent as given; callers supply the xml_in= prefix.
            byte[] postBytes = Encoding.UTF8.GetBytes(body);
            requestM.ContentLength = postBytes.Length;
            oPb.textBox1.Text = "Daten empfangen";
            oPb.Refresh();

            Stream oPostStream = requestM.GetRequestStream();
            oPostStream.Write(postBytes, 0, postBytes.Length);
            oPostStream.Close();
            WebResponse webR = requestM.GetResponse();
            oPostStream = webR.GetResponseStream();
            string responseStr = "";

            if (oPostStream != null)
            {
                StreamReader oResponseReader = new StreamReader(oPostStream);
                responseStr = oResponseReader.ReadToEnd();

                oPb.textBox1.Text = "Daten schreiben";
                oPb.Refresh();

                oResponseReader.Close();
            }

            if (oPostStream != null)
            {
                oPostStream.Close();
            }

            webR.Close();
            return responseStr;
        }

        /// <summary>
        /// Does the whole run: shows the progress window, checks the arguments, forces TLS 1.2 and
        /// calls the worker for the mode. Every failure, network or otherwise, is shown in a
        /// message box and not rethrown.
        /// </summary>
        public TNTServices(string[] args, string version)
        {
            try
            {
                oPb = new ProgressDialog();
                oPb.labelUeber.Text = version;
                oPb.Show();

                oPb.textBox1.Text = "Beginn";
                oPb.Refresh();

                if (SetArgs(args, version))
                {
                    // SetArgs already checked this file; it is checked again here and reported if
                    // missing.
                    if (File.Exists(xmlUebergabeDatei))
                    {
                        // Makes TLS 1.2 the only protocol for all later connections of the
                        // process.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        // SetArgs accepts only these five modes, so every successful check reaches
                        // one branch.
                        if (TntMode.Equals("ZoneingPostalCode") || TntMode.Equals("ZoneingTown"))
                        {
                            this.Zoneing();
                        }
                        else if (TntMode.Equals("Shipping"))
                        {
                            this.Shipping();
                        }
                        else if (TntMode.Equals("Pricing") || TntMode.Equals("Tracking"))
                        {
                            this.PricingTracking();
                        }
                    }
                    else
                    {
                        MessageBox.Show(version + Environment.NewLine + "Übergabefile nicht vorhanden (" + xmlUebergabeDatei + ")", "TNT Service Fehler");
                    }
                }
            }
            catch (WebException wE)
            {
                // WebException is caught first, but both handlers just show the full exception
                // text.
                MessageBox.Show (wE.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Reads the seven positional arguments into the static fields and collects every problem
        /// instead of stopping at the first. Returns true only when no error was found. Otherwise
        /// it shows the errors followed by a listing of the values given, and writes that text to
        /// an Error.txt file next to the result file when a result path was supplied.
        /// </summary>
        private static bool SetArgs(string[] args, string version)
        {
            string error = string.Empty;
            string parameter = string.Empty;
            parameter += "1 - Xml Übergabedatei = ";
            if (args.Length < 1)
            {
                error += "- XML Übergabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                parameter += args[0];
                // A missing input file is reported and leaves xmlUebergabeDatei unset.
                if (!File.Exists(args[0]))
                {
                    error += "- Übergabedatei " + args[0] + " existiert nicht" + Environment.NewLine;
                }
                else
                {
                    xmlUebergabeDatei = args[0];
                }
            }

            parameter += Environment.NewLine;

            parameter += "2 - Url = ";
            if (args.Length < 2)
            {
                error += "- Url nicht angegeben" + Environment.NewLine;
            }
            else
            {
                parameter += args[1];
                url = args[1];
            }

            parameter += Environment.NewLine;

            parameter += "3 - Rückgabedatei = ";
            if (args.Length < 3)
            {
                error += "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                parameter += args[2];
                xmlResultFile = args[2];
            }

            parameter += Environment.NewLine;

            parameter += "4 - UserProxy = ";
            // The proxy is taken only when more than four arguments are given, and its absence
            // adds no error.
            if (args.Length > 4)
            {
                UserProxyAdresse = args[3];
                parameter += args[3];
            }

            parameter += Environment.NewLine;

            parameter += "5 - TNT Username = ";
            if (args.Length < 5)
            {
                error += "- TNT Username nicht angegeben" + Environment.NewLine;
            }
            else
            {
                parameter += args[4];
                TntUser = args[4];
            }

            parameter += Environment.NewLine;
            parameter += "6 - TNT User Passwort = ";
            if (args.Length < 6)
            {
                error += "- TNT User Passwort nicht angegeben" + Environment.NewLine;
            }
            else
            {
                // The password is masked as XXX in the listing that is shown and written on error.
                parameter += "XXX";
                TntUserPw = args[5];
            }

            parameter += Environment.NewLine;
            parameter += "7 - TNT Modus = ";
            if (args.Length < 7)
            {
                error += "- Modus nicht angegeben" + Environment.NewLine;
            }
            else if (args[6] != "Pricing" && args[6] != "Tracking" && args[6] != "ZoneingPostalCode" && args[6] != "ZoneingTown" && args[6] != "Shipping")
            {
                // Mode names are compared case-sensitively.
                error += "Modus: nur Pricing, Tracking, ZoneingPostalCode, ZoneingTown oder Shipping erlaubt" + Environment.NewLine;
            }
            else
            {
                parameter += args[6];
                TntMode = args[6];
            }

            parameter += Environment.NewLine; 

            if (!error.Equals (string.Empty))
            {
                error = error + Environment.NewLine + parameter;
                MessageBox.Show(version + Environment.NewLine + Environment.NewLine + error, "Fehler");
                // No error file is written when the result path is missing, empty or two single
                // quotes.
                if (xmlResultFile != null && !xmlResultFile.Equals(string.Empty) && !xmlResultFile.Equals("''"))
                {
                    string fileName = Path.GetFileNameWithoutExtension(xmlResultFile);

                    // E.g. result path out\res.xml gives the full directory of out, then
                    // //resError.txt.
                    string file = Path.GetDirectoryName(Path.GetFullPath(xmlResultFile)) + "//" + fileName + "Error.txt";
                    using (StreamWriter sw = File.CreateText(file))
                    {
                        sw.Write(error);
                        sw.Close();
                    }
                }
            }

            return (error.Equals(string.Empty));
        }

        //  Computes a base64-encoded hash-based message authentication code (HMAC) by using the SHA256 hash function.
        private static string ComputeHash(string pw, string url)
        {
            string returnString;

            // The key is the upper-cased password in UTF-8, so passwords that differ only in
            // letter case yield the same hash.
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(pw.ToUpper())))
            {
                returnString = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(url)));
            }

            return returnString;
        }

        /// <summary>
        /// Builds a GET query URL from the first CountryCode element and either the first
        /// PostalCode or the first TownName element of the input file, signs it and writes the
        /// response to xmlResultFile. Missing elements give empty parameter values.
        /// </summary>
        private void Zoneing()
        {
            oPb.textBox1.Text = "Anfrage";

            string body = "";
            XmlDocument xD4 = new XmlDocument();
            xD4.Load(xmlUebergabeDatei);
            XmlNodeList xNL4 = xD4.GetElementsByTagName("CountryCode");
            string country = "";
            if (xNL4.Count > 0)
            {
                country = xNL4[0].InnerText;
            }

            if (TntMode.Equals("ZoneingPostalCode"))
            {
                xNL4 = xD4.GetElementsByTagName("PostalCode");
                string postcode = "";
                if (xNL4.Count > 0)
                {
                    postcode = xNL4[0].InnerText;
                }

                // With url U, country DE and postal code 10115 this gives
                // U/?countrycode=DE&postalcode=10115&format=XML; values are inserted as they are,
                // without URL encoding.
                body = url + "/?countrycode=" + country + "&postalcode=" + postcode + "&format=XML";
            }
            else if (TntMode.Equals("ZoneingTown"))
            {
                xNL4 = xD4.GetElementsByTagName("TownName");
                string town = "";
                if (xNL4.Count > 0)
                {
                    town = xNL4[0].InnerText;
                }

                body = url + "/?countrycode=" + country + "&townname=" + town + "&format=XML";
            }

            // The HMAC covers the URL up to format=XML; the Auth parameter is added after it, so
            // it is not part of the signed text.
            string auth = ComputeHash(TntUserPw, body);
            body = body + "&Auth=" + TntUser + ":" + auth;

            // The signed URL itself is the request target; url is only its base.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(body);
            request.Credentials = CredentialCache.DefaultCredentials;

            if (UserProxyAdresse.Equals(string.Empty))
            {
                request.Proxy = WebRequest.GetSystemWebProxy();
            }
            else
            {
                request.Proxy = new WebProxy(UserProxyAdresse, true);
            }

            RequestCachePolicy policy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            request.CachePolicy = policy;
            request.Method = "GET";
            request.ContentType = "application/x-www-form-urlencoded";
            // A GET with no body, so ContentLength is zero.
            request.ContentLength = 0;

            oPb.textBox1.Text = "Daten empfangen";
            oPb.Refresh();

            WebResponse webR = request.GetResponse();
            Stream oPostStream = webR.GetResponseStream();

            if (oPostStream != null)
            {
                StreamReader oResponseReader = new StreamReader(oPostStream);
                string responseStr = oResponseReader.ReadToEnd();
                oPb.textBox1.Text = "Daten schreiben";
                oPb.Refresh();

                // The response overwrites xmlResultFile; nothing is written when the response has
                // no stream.
                using (StreamWriter sw = File.CreateText(xmlResultFile))
                {
                    sw.Write(responseStr);
                    sw.Close();
                }

                oResponseReader.Close();
            }

            if (oPostStream != null)
            {
                oPostStream.Close();
            }

            webR.Close();
        }
    }
}
