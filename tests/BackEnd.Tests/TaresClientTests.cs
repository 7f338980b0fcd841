/*
 * Runs the TaresClient program for an import query and for an unknown country, each in its own
 * application domain with a rewritten config. A good run writes the result address to tares.txt in
 * the given folder and shows no box. A bad country gives one error box and no file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class TaresClientTests
    {
        /// <summary>
        /// Runs the program in a domain of its own that reads the program's own .config, with the site address pointed
        /// at the stand-in, and finds msedgedriver beside the program (the test host reads its own .config and
        /// shadow-copies the program).
        /// </summary>
        private static List<string> Run(params string[] args)
        {
            // A fresh folder gives each run its own copy of the config.
            var config = Path.Combine(ProgramRunner.NewFolder(), "TaresClient.exe.config");
            // Only the TaresUrl value is swapped for the service address; the rest of the
            // program's config is kept.
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TaresClient.exe.config")),
                "key=\"TaresUrl\" value=\"[^\"]*", "key=\"TaresUrl\" value=\"" + StandIn.Url + "tares/login/loginFormFiller.do"));
            var domain = AppDomain.CreateDomain("TaresClient", null, new AppDomainSetup { ApplicationBase = AppContext.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.SetData("args", args);
                // The lambda runs inside the new domain, so the arguments go in and the box list
                // comes out through SetData and GetData.
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("boxes", ProgramRunner.Run("TaresClient", (string[])AppDomain.CurrentDomain.GetData("args"))));
                return (List<string>)domain.GetData("boxes");
            }
            finally
            {
                // Unloading in finally releases the domain even when the run throws.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void SchreibtResultatUrlFuerEinfuhr()
        {
            var folder = ProgramRunner.NewFolder();

            var boxes = Run("Import", "de", "at", "05032024", "8471.3000", folder);

            Assert.Empty(boxes);
            // The expected address has the mode lowercased, the country uppercased and the
            // ddMMyyyy argument rewritten with dots.
            Assert.Equal(StandIn.Url + "tares/main/result.do?direction=import&iso2=AT&date=05.03.2024&tn=8471.3000", File.ReadAllText(folder + "tares.txt"));
        }

        [Fact]
        public void ZeigtFehlerBeiUnbekanntemLand()
        {
            var folder = ProgramRunner.NewFolder();

            var boxes = Run("export", "de", "xx", "05032024", "8471.3000", folder);

            var box = Assert.Single(boxes);
            Assert.StartsWith("Fehler im Tares Modul Tares Client v1.5: System.Exception: Dein ISO Ländercode scheint falsch zu sein: xx", box);
            Assert.False(File.Exists(folder + "tares.txt"));
        }
    }
}
