/*
 * Checks names against the service from the console. args[0] is the service Url, and args[1] is
 * passed as the first argument of every call. Each argument from the third on is checked alone
 * with Check2, then all of them together in one CheckList2 call. With fewer than two arguments,
 * Main fails with an index error.
 */
using System;
using System.Linq;
using Sam3Service;

namespace Sam3Example
{
    /// <summary>
    /// Prüft die als Argumente angegebenen Namen einzeln (Check2) und als Liste (CheckList2) und gibt die Ergebnisse aus.
    /// Aufruf: Sam3Example.exe &lt;url&gt; &lt;mandant&gt; &lt;name&gt; [&lt;name&gt; ...]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var service = new Sam3ServiceImpl2 { Url = args[0] };
            var names = args.Skip(2).ToArray();
            foreach (var name in names)
            {
                var result = service.Check2(args[1], "", true, true, name, name, "", "", 0, false,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                Console.WriteLine("Check2 " + name + ": Score " + result.Score + ", Name " + result.NameScore + ", Adresse " + result.AddressScore + ", Status " + result.CheckState);
                // SlMatches may be null, and the empty array makes the loop run zero times. Each
                // match is assumed to have at least one entry in Names.
                foreach (var match in result.SlMatches ?? new SoapSlMatch2[0])
                {
                    Console.WriteLine("  " + match.ListName + ": " + match.Names[0].Name + " (" + match.Score + ")");
                }
            }
            // Each name becomes a record whose ErpNumber and Name are both that name, so output
            // lines can be matched back by ErpNumber. For example, arguments A and B give two
            // records.
            var list = service.CheckList2(args[1], "", false, true, names.Select(n => new SoapRecord2 { ErpNumber = n, Name = n }).ToArray());
            foreach (var result in list.Results)
            {
                Console.WriteLine("CheckList2 " + result.ErpNumber + ": Score " + result.Score + ", Status " + result.CheckState);
            }
        }
    }
}
