using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Oracle.ManagedDataAccess.Client;

namespace Tests
{
    /// <summary>
    /// The BribeTec plug-in in the install layout it expects, as the CAD program loads it: the shipped
    /// settings in Support (the plug-in's folder), MCADSetting and Table, with the material table
    /// on the PostgreSQL server of the tests and in Support/material.mdb.
    /// </summary>
    public static class BribeTec
    {
        /// <summary>
        /// The static constructor runs once per test process, so every test shares this one install
        /// and one plug-in instance. Tests that change settings must therefore put back the shipped
        /// files themselves.
        /// </summary>
        public static readonly string Install = DownloaderTests.TempDir();
        public static readonly string Support = Path.Combine(Install, "Support");
        static readonly object Plugin;

        static BribeTec()
        {
            Copy(Path.Combine(DownloaderTests.Root, "BribeTec", "install"), Install);
            // The CAD program's assemblies and acad.exe go beside BribeTec.dll in Support. The
            // AutoFillRow test starts acad.exe from there.
            foreach (string dll in Directory.GetFiles(Cad.Bin, "*.dll").Concat(new[] { Path.Combine(Cad.Bin, "acad.exe") }))
            {
                File.Copy(dll, Path.Combine(Support, Path.GetFileName(dll)));
            }
            string schema = File.ReadAllText(Path.Combine(Install, "Table", "material.sql"));
            // The same rows go into the .mdb file and the server schema, so one set of expected
            // weights holds for both stores.
            const string rows = "INSERT INTO MATERIAL VALUES ('B-10','钢板','10mm','B01','1','1','0',78.5,'HG1');" +
                "INSERT INTO MATERIAL VALUES ('T-20','钢管','DN20','T01','1','1','0',3.2,'HG2');" +
                "INSERT INTO MATERIAL VALUES ('P-12','螺栓','M12','P01','1','1','0',0.05,'HG3');" +
                "INSERT INTO MATERIAL VALUES ('P-16','螺栓','M16','P01','1','1','0',0.09,'HG3');" +
                "INSERT INTO MATERIAL VALUES ('X-1','废料','-','P01','0','1','1',1,'HG9');";
            ZalvaVioTests.Sqlite(Path.Combine(Support, "material.mdb"), schema + rows);
            ZalvaVioTests.Sqlite(Path.Combine(Install, "Table", "report.mdb"), "CREATE TABLE BILL (TH TEXT, QTY INTEGER);");
            using (OracleConnection conn = new OracleConnection(ZalvaVioTests.OracleLogin))
            {
                conn.Open();
                // Dropping the schema with cascade lets each run start from an empty hg. The
                // search path sends the unqualified statements of material.sql into hg. Report
                // tests count hg.bill from zero on this basis.
                new OracleCommand("drop schema if exists hg cascade; create schema hg; set search_path to hg;" + schema + rows +
                    "create table hg.bill (th text, qty int)", conn).ExecuteNonQuery();
            }
            // One instance serves every call, so any state the plug-in keeps between calls carries
            // over from test to test.
            Plugin = Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Support, "BribeTec.dll")).GetType("BribeTec.CommandsMain"));
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// Puts a settings file in place: the shipped one, with lines replaced.
        /// </summary>
        public static void Settings(string file, params string[] oldNew)
        {
            string text = File.ReadAllText(Path.Combine(DownloaderTests.Root, "BribeTec", "install", file));
            // Values come in old/new pairs, and every occurrence of an old value is replaced. An
            // odd last value is ignored, and with no pairs the shipped file is restored as it is.
            for (int i = 0; i + 1 < oldNew.Length; i += 2)
            {
                text = text.Replace(oldNew[i], oldNew[i + 1]);
            }
            File.WriteAllText(Path.Combine(Install, file), text);
        }

        /// <summary>
        /// Calls the LISP function NAME with strings (and integers) as the CAD program does.
        /// </summary>
        public static object[] Call(string name, out string output, params object[] args)
        {
            MethodInfo method = Plugin.GetType().GetMethods().First(m => m.GetCustomAttributes(typeof(LispFunctionAttribute), false)
                .Cast<LispFunctionAttribute>().Any(a => a.GlobalName == name));
            // A call without arguments passes null, not an empty list. First throws when no method
            // carries the LISP name.
            return Cad.Call(() => method.Invoke(Plugin, new object[] { args.Length == 0 ? null : Cad.Args(args) }), out output);
        }

        public static object[] Call(string name, params object[] args)
        {
            string output;
            return Call(name, out output, args);
        }
    }
}
