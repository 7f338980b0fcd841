/*
 * Drives an Edge browser through the TARES web form to get the URL of the result page for one
 * tariff lookup, and writes that URL to tares.txt in the output directory. TaresStart first lets
 * SetArgs check the arguments, then builds an InputParam from them and configures log4net. It then
 * starts the driver and fills in direction, country, date and item number in that order, waiting
 * for each field through Condition. If the driver cannot start, the configured start URL is
 * written instead. Bad input either throws or shows a message box, after the browser has been
 * closed and the driver service disposed.
 */
using log4net;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using OpenQA.Selenium.Support;
using System.Linq.Expressions;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Edge;





namespace TaresClient
{
    class Tares
    {

        /// <summary>
        /// Created in TaresStart; the exits that method handles itself close and quit it first.
        /// </summary>
        IWebDriver driver;
        /// <summary>
        /// Member names must match the option values of the direction dropdown, because the parsed
        /// member's ToString is passed to SelectByValue.
        /// </summary>
        enum InOrOut
        {
            export,
            import,
            
        }
        private ILog _log;
        /// <summary>
        /// While false, Edge is started headless.
        /// </summary>
        static bool testBrowser;
        /// <summary>
        /// A relative path, so it resolves against the process's current working directory.
        /// </summary>
        string log4netFileName = "log4net.config";

        /// <summary>
        /// Starts with the test values from InputParam's parameterless constructor and is replaced
        /// when exactly six arguments arrive.
        /// </summary>
        private InputParam newInput = new InputParam();

        public void TaresStart(string[] args, string version, ILog _logger)
        {
            // SetArgs shows a message box and returns false when fewer than six arguments are
            // given or the sixth is not an existing directory, so nothing else runs then.
            if (SetArgs(args, version))
            {
                #region start of logging
                if (args.Length == 6)//if it is a normal execution we configure the logger
                {
                    newInput = new InputParam(args[0], args[1], args[2], args[3], args[4], args[5]);

                    // Set before the config is loaded so the configuration can refer to the output
                    // directory through the FilePath global property.
                    log4net.GlobalContext.Properties["FilePath"] = newInput.PathToFileOutput;
                    log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(log4netFileName));

                }
                else if (args.Length != 0 && args.Length < 6 || args.Length > 6)
                {
                    // Only more than six arguments can reach this, since SetArgs has already
                    // rejected fewer.
                    throw new ArgumentException(String.Format("See your arguments being passed on: {0}", String.Join(" ", args)));
                }
                
                #endregion troubleshooting end
                #region initialisations

                string taresUrl = System.Configuration.ConfigurationManager.AppSettings["TaresUrl"];
                string taresResaultUrl = "https://xtares.admin.ch/tares/main/mainFormFiller.do";

                // The Uri constructor throws if the TaresUrl app setting is missing, because it
                // rejects null.
                Uri url = new Uri(taresUrl);
                Uri resultUrl = new Uri(taresResaultUrl);


                EdgeOptions options = new EdgeOptions();

                if (!testBrowser)
                {
                    options.AddArgument("headless");
                }
                
                // Makes the browser request pages in the chosen language, for example --lang=de.
                options.AddArgument(String.Format("--lang={0}", newInput.LangIso));

                // Driver that runs in hidden console window
                string pathToExecutable = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                _logger.InfoFormat("Looking for browser driver in path {0}: ", pathToExecutable);
                // The Edge driver executable is looked for next to the running assembly.
                var driverService = EdgeDriverService.CreateDefaultService(pathToExecutable);
                driverService.HideCommandPromptWindow = true;
                #endregion initialisations

                //try to catch a webdriver error and then return the fallback
                try
                {
                    driver = new EdgeDriver(driverService, options);
                }
                catch (Exception ex)
                {
                    // The configured start URL is written so the caller still gets a URL to open,
                    // and the method returns without throwing.
                    driverService.Dispose();
                    _logger.Error("The edge browser/driver has some problem\n: ", ex);
                    Writefile("{0}/tares.txt", newInput.PathToFileOutput, url.ToString());
                    return;


                }
                //setup up driver
                driver.Url = url.ToString();

                // Each wait.Until call polls every 10 ms and throws WebDriverTimeoutException if
                // its condition is still unmet after 5 seconds.
                var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(5))
                {
                    PollingInterval = TimeSpan.FromMilliseconds(10),
                    // assign time to Timeout property
                    Timeout = TimeSpan.FromSeconds(5)
                };

                //starting with main site again
                string continueWithMainXPath = "//*[@id='content']/table/tbody/tr/td/form/table[1]/tbody/tr[3]/td/table/tbody/tr[5]/td[4]/input";
                // Absolute XPath to the button that leads from the start page to the main form; it
                // depends on the page's exact table nesting.
                driver.FindElement(By.XPath(continueWithMainXPath)).Click();

                #region set the import/export input
                //This table has a value import/export to be selected correct as param.
                string export = "export";
                string import = "import";

                // Both checks use case-insensitive comparison, and so does Enum.TryParse below.
                if (!newInput.TypeOfTraffic.Equals(export, StringComparison.OrdinalIgnoreCase) &!newInput.TypeOfTraffic.Equals(import, StringComparison.OrdinalIgnoreCase))
                {
                    driver.Close();
                    driver.Quit();
                    driverService.Dispose();
                    throw new Exception(String.Format("Die Transportmethode muss 'export' oder 'import' heissen, erhalten: {0}", newInput.TypeOfTraffic));
                }

                InOrOut typeOfTraffic;
                // TryParse ignores case, so "EXPORT" gives InOrOut.export. The check above has
                // already limited the text to the two names.
                Enum.TryParse<InOrOut>(newInput.TypeOfTraffic, true, out typeOfTraffic);

                string exportImport = "kopfdaten_dot_direction";
                // Waits until the dropdown is displayed and enabled before wrapping it in a
                // SelectElement.
                var exportImportSelection = new SelectElement(wait.Until(Condition(By.Id(exportImport))));
                exportImportSelection.SelectByValue(typeOfTraffic.ToString());
                #endregion

                #region set iso code input
                //This table has values like AR, AT and so on as param
                string dropdown = "iso2CodeId";
                SelectElement countryCode = new SelectElement(wait.Until(Condition(By.Id(dropdown))));

                try
                {
                    // Values are compared in upper case, so "de" selects "DE". SelectByValue
                    // throws when no option matches, and that is rethrown with the given code
                    // attached.
                    countryCode.SelectByValue(newInput.IsoCountryCode.ToUpper());
                }
                catch (Exception ex)
                {
                    driver.Close();
                    driver.Quit();
                    driverService.Dispose();

                    throw new Exception(String.Format("Dein ISO Ländercode scheint falsch zu sein: {0}", newInput.IsoCountryCode), ex);
                    
                }
                #endregion

                #region set date input
                //This table has a value of the date formated in "dd.mm.yyyy" as string preselected to the current date
                string date = "kopfdaten_dot_date";
                var dateField = wait.Until(Condition(By.Id(date)));

                var enUsCulture = new CultureInfo("de-DE");
                DateTimeFormatInfo dateFormatInfo = new DateTimeFormatInfo();
                DateTime outputDate = DateTime.Today;
                try
                {
                    // Eight digits for day, month and year are required; any other length,
                    // non-digit text or impossible date makes ParseExact throw.
                    outputDate = DateTime.ParseExact(newInput.DateInput, "ddMMyyyy", CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    driver.Close();
                    driver.Quit();
                    driverService.Dispose();
                    // A bad date is reported with a message box and a plain return, so Main sees
                    // no exception for it.
                    _logger.Error($"Datum ist inkorrekt übergeben worden:{newInput.DateInput} \n{ex}");
                    MessageBox.Show(String.Format("Datum Fromat ist inkorrekt:\nerwartet: ddMMYYYY bekommen: {0}", newInput.DateInput), String.Format("Error {0}", version));
                    return;
                }

                // Rewrites the date into the dotted form the page field expects: day 5 of month 3
                // becomes "05.03." followed by the four-digit year.
                string dateString = outputDate.ToString("dd.MM.yyyy");
                newInput.DateInput = dateString;

                // Clearing first removes the current date the page preselects, so the typed value
                // replaces it.
                dateField.Clear();
                dateField.SendKeys(newInput.DateInput);
                #endregion

                #region set item number input
                //This table has a value of an item number in xxxx.xxxx.xx format where 'x'is a digit
                string itemNumber = "//*[@id='tn']";
                var itemNumberField = wait.Until(Condition(By.XPath(itemNumber)));

                // The tariff number is typed exactly as passed, with no reformatting.
                itemNumberField.SendKeys(newInput.TarifNumber);

                // Enter submits the form; the URL is read only once the form's field has gone
                // with the old page and the new page's body is displayed.
                itemNumberField.SendKeys(OpenQA.Selenium.Keys.Enter);
                // The old field either goes stale with the old page or stops being displayed;
                // either one means the submit has left the form.
                wait.Until(d => { try { return !itemNumberField.Displayed; } catch (StaleElementReferenceException) { return true; } });
                #endregion

                //checking resulting site
                var bodyhtml = wait.Until(Condition(By.TagName("Body"))).Text;
                // Read only after the new page's body is displayed and enabled, so this is the URL
                // of the result page.
                string urlDriver = driver.Url;

                // File.Create replaces any earlier tares.txt, so the file holds only this run's
                // URL.
                Writefile("{0}/tares.txt", newInput.PathToFileOutput, urlDriver);

                driver.Close();
                driver.Quit();
                driverService.Dispose();


                return;

            }
            return;
        }

        /// <summary>
        /// The first parameter is a format string whose {0} is replaced by the directory, for
        /// example "{0}/tares.txt" with "C:\out" gives "C:\out/tares.txt". A directory that does
        /// not exist is replaced by the application base directory.
        /// </summary>
        private void Writefile(String taresFileName, String currentDirName, String urlDriver)
        {
            if (!Directory.Exists(currentDirName))
                currentDirName = AppDomain.CurrentDomain.BaseDirectory;


            FileStream fs = File.Create(string.Format(taresFileName, currentDirName));
            fs.Write(Encoding.UTF8.GetBytes(urlDriver), 0, urlDriver.Length);
            fs.Close();
        }
        /// <summary>
        /// Builds an Internet Explorer driver, passing the headless flag and the language as extra
        /// IE options and using the default driver service lookup.
        /// </summary>
        public static IWebDriver ReturnFallBackDriver(InputParam newInput)
        {
            var options = new InternetExplorerOptions();
            options.AddAdditionalInternetExplorerOption("headless", true);
            options.AddAdditionalInternetExplorerOption("--lang", newInput.LangIso);


            var driverService = InternetExplorerDriverService.CreateDefaultService();
            driverService.HideCommandPromptWindow = true;

            return new InternetExplorerDriver(driverService, options);

        }
        /// <summary>
        /// immagine driver returns element, func lambda
        /// this func is type webdriver returns webelement
        /// 
        /// lambda works only for one level. declare inside a method
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="locator"></param>
        /// <returns>retrun type IwebElement</returns>
        public static Func<IWebDriver, IWebElement> Condition(By locator)
        {
            // The returned delegate gives null until the first match exists and is both displayed
            // and enabled. WebDriverWait treats null as "not yet" and polls again. FindElements
            // returns an empty list rather than throwing when nothing matches.
            return (driver) => {

                var element = driver.FindElements(locator).FirstOrDefault();
                // When no element is found, both null-conditional comparisons are true, so null is
                // returned.
                if (element?.Displayed != true || element?.Enabled != true)
                    return null;
                return element;
            };
        }

        #region SetArgs
        /// <summary>
        /// <para>This method declares the args and input conditions for assembly usage in core projects</para>
        /// </summary>
        /// <param name="args">String of Arguments passed to the module</param>
        /// <param name="version">the module version number</param>
        /// <returns>bool if an error occurred the bool would return false and messagebox displayed</returns>
        private bool SetArgs(String[] args, String version)
        {

            // Counts are checked in order, so only the first missing argument is reported. For
            // example, three arguments give "Datum fehlt" with those three values filled into the
            // message.
            String output = String.Empty;
            String msg = String.Empty;
            String box = string.Empty;
            String k = String.Format("Error {0}", version);

            if (args.Length < 1)
            {
                output = output + "- Transporttyp nicht angegeben" + Environment.NewLine;
                box = msgGeneration("Transporttyp nicht angegeben", "", "", "", "", "", "");

            }
            else if (args.Length < 2)
            {
                output = output + "- ISO Sprache fehlt" + Environment.NewLine;
                box = msgGeneration("ISO Sprache fehlt", args[0], "", "", "", "", "");
            }
            else if (args.Length < 3)
            {
                output = output + "- ISO Ländercode fehlt" + Environment.NewLine;
                box = msgGeneration("ISO Ländercode fehlt", args[0], args[1], "", "", "", "");
            }
            else if (args.Length < 4)
            {
                output = output + "- Datum fehlt" + Environment.NewLine;
                box = msgGeneration("Datum fehlt", args[0], args[1], args[2], "", "", "");
            }
            else if (args.Length < 5)
            {
                output = output + "- Tares Nummer fehlt" + Environment.NewLine;
                box = msgGeneration("Tares Nummer fehlt", args[0], args[1], args[2], args[3], "", "");
            }
            else if (args.Length < 6)
            {
                output = output + "- Übergabepfad fehlt" + Environment.NewLine;
                box = msgGeneration("Übergabepfad fehlt", args[0], args[1], args[2], args[3], args[4], "");
            }
            else if(!Directory.Exists(args[5]))
            {
                output = output + "- Übergabepfad existiert nicht" + Environment.NewLine;
                box = msgGeneration("Übergabepfad existiert nicht", args[0], args[1], args[2], args[3], args[4], args[5]);

            }


            // Every failing branch sets box, so a non-empty box marks the arguments as invalid.
            if (!box.Equals(string.Empty))
            {
               
                output = version + Environment.NewLine + Environment.NewLine + output;
                output = output + Environment.NewLine + msg;
               
                MessageBox.Show(box, k);
                return false;
                
            }
            return true;
        }

        public string msgGeneration(string error, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6)
        {
            // The error text fills slot {6} so it heads the message, followed by the six numbered
            // argument lines, empty for arguments not given.
            return String.Format("{6}:\n1 - Transporttyp = {0}\n2 - ISO Sprache = {1}\n3 - ISO Ländercode = {2}\n4 - Datum im Format ddMMyyyy = {3}\n5 - Tares Nummer =  {4}\n6 - Übergabepfad = {5}\n", arg1, arg2 ,arg3, arg4, arg5, arg6, error);
        }



        #endregion
    }

}
