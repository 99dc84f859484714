using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

// The CAD stand-in has one active drawing and the editor writes to the console, so tests run one
// at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Calls plug-in functions as the CAD program does: arguments in a ResultBuffer, the editor's
    /// output captured.
    /// </summary>
    public static class Cad
    {
        public static readonly string Bin = Path.Combine(DownloaderTests.Root, "bin");

        public static ResultBuffer Args(params object[] values)
        {
            ResultBuffer rb = new ResultBuffer();
            foreach (object v in values)
            {
                rb.Add(new TypedValue(v is string ? 5005 : 5003, v));
            }
            return rb;
        }

        /// <summary>
        /// The returned values: one for a TypedValue, each item of a ResultBuffer.
        /// </summary>
        public static object[] Values(object result)
        {
            if (result is ResultBuffer)
            {
                return ((ResultBuffer)result).Cast<TypedValue>().Select(tv => tv.Value).ToArray();
            }
            return new object[] { result == null ? null : ((TypedValue)result).Value };
        }

        public static object[] Call(Func<object> call, out string output)
        {
            object result = null;
            output = Capture(() => result = call());
            return Values(result);
        }

        public static string Capture(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return writer.ToString();
        }

        public static void SetCustomProperties(params string[] nameValues)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DatabaseSummaryInfoBuilder info = new DatabaseSummaryInfoBuilder();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                info.CustomPropertyTable.Add(nameValues[i], nameValues[i + 1]);
            }
            db.SummaryInfo = info.ToDatabaseSummaryInfo();
        }

        /// <summary>
        /// A tool folder holding the helper tool stand-in where DRATEMEXMgd looks for it and where DRATEMEXMgd19 does
        /// (SupportMgd), and an empty project folder.
        /// </summary>
        public static string ToolFolder(out string project)
        {
            string dir = DownloaderTests.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "SupportMgd"));
            File.Copy(Path.Combine(Bin, "DRATEMEXResComm.exe"), Path.Combine(dir, "DRATEMEXResComm.exe"));
            File.Copy(Path.Combine(Bin, "DRATEMEXResComm.exe"), Path.Combine(dir, "SupportMgd", "DRATEMEXResComm.exe"));
            project = DownloaderTests.TempDir();
            return dir;
        }
    }
}
