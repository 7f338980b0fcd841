using System;
using System.IO;

namespace TaresClient
{
    /// <summary>
    /// The input parameter for the Tares module
    /// </summary>
    public class InputParam
    {
    /// <summary>
    /// Used when the program is started without arguments; TaresStart keeps this instance unless
    /// exactly six arguments arrive.
    /// </summary>
    public InputParam()
        {
            //this is for test input parameters
            TypeOfTraffic = "export";
            LangIso = "de";
            IsoCountryCode = "de";
            // Stored as ddMMyyyy without dots, the form TaresStart parses DateInput in.
            DateInput = DateTime.Now.ToString("ddMMyyyy");
            TarifNumber = "";
            PathToFileOutput = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// overload to set initial values of class variables
        /// </summary>
        /// <param name="typeOfTraffic">type of traffic (import or export)</param>
        /// <param name="langIso">iso code of selected language</param>
        /// <param name="isoCountryCode">iso code or combination of codes</param>
        /// <param name="dateInput">date in the format ddMMyyyy</param>
        /// <param name="tarifNumber">TARES number</param>
        /// <param name="pathToFileOutput">path to file containing TARES URL</param>
        public InputParam(string typeOfTraffic, string langIso, string isoCountryCode, string dateInput, string tarifNumber, string pathToFileOutput)
        {
            TypeOfTraffic = typeOfTraffic;
            LangIso = langIso;
            IsoCountryCode = isoCountryCode;
            DateInput = dateInput;
            TarifNumber = tarifNumber;

            // A missing or nonexistent output folder falls back to the executable's folder instead
            // of failing, so the result file is always written somewhere.
            if (Directory.Exists(pathToFileOutput))
            {
                PathToFileOutput = pathToFileOutput;
            }
            else
            {
                PathToFileOutput = AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// getter and setter of the type of traffic
        /// </summary>
        public string TypeOfTraffic { get; set; }

        /// <summary>
        /// getter and setter of the website language
        /// </summary>
        public string LangIso { get; set; }

        /// <summary>
        /// getter and setter of the country code
        /// </summary>
        public string IsoCountryCode { get; set; }

        /// <summary>
        /// getter and setter of the date
        /// </summary>
        public string DateInput { get; set; }

        /// <summary>
        /// getter and setter of tarifno
        /// </summary>
        public string TarifNumber { get; set; }

        /// <summary>
        /// getter and setter of path to file output
        /// </summary>
        public string PathToFileOutput { get; set; }
    }
}
