using System;
using System.IO;
using System.Web.Services.Protocols;

namespace CyvavoLib
{
    /// <summary>
    /// Schreibt eine Ausnahme in die Fehlerprotokolldatei ErrorHandler.log im angegebenen Pfad
    /// ("" = aktueller Ordner). Es wird nichts angezeigt; die Aufrufer schreiben ihre Fehlerzeilen selbst.
    /// </summary>
    public class ErrorHandler
    {
        public const string LogDatei = "ErrorHandler.log";

        public ErrorHandler(Exception ex, string path)
        {
            var text = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + ex.GetType().FullName + ": " + ex.Message + Environment.NewLine;
            var soapEx = ex as SoapException;
            if (soapEx != null && soapEx.Detail != null)
            {
                text += "Detail: " + soapEx.Detail.OuterXml + Environment.NewLine;
            }
            text += ex + Environment.NewLine + Environment.NewLine;
            File.AppendAllText(Path.Combine(path ?? "", LogDatei), text);
        }
    }
}
