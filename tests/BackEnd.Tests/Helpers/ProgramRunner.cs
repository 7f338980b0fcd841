using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests.Helpers
{
    /// <summary>
    /// Starts a program's Main in this process with the arguments a user passes. Every message box it shows is
    /// read and closed by a timer that ticks inside the box's modal loop; the forms it leaves open are closed after.
    /// </summary>
    public static class ProgramRunner
    {
        /// <summary>Runs program.exe (copied beside the tests) and returns the texts of the boxes it showed.</summary>
        public static List<string> Run(string program, params string[] args)
        {
            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program + ".exe"));
            var boxes = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                assembly.EntryPoint.Invoke(null, assembly.EntryPoint.GetParameters().Length == 0 ? null : new object[] { args });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                timer.Stop();
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Close();
                }
            }
            return boxes;
        }

        /// <summary>A new empty folder for one test, with a trailing separator as the programs expect.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
