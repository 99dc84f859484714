// Stand-in for the helper tool DRATEMEXResComm.exe, which can't be had here. It writes the result
// file that the calling verb reads, built from its own arguments. See README, "Stand-ins".
using System;
using System.IO;
using System.Text;

namespace DRATEMEXResComm
{
    /// <summary>
    /// DRATEMEXResComm VERB FOLDER [SETTING]
    ///   res, efc: FOLDER\CommRes_Result.dat or FOLDER\Efc_Result.dat, first line SETTING (1 when
    ///             there is none), second line VERB|FOLDER;
    ///   edps:     FOLDER\Edps_Result.dat holding edps=FOLDER;
    ///   dts_export, dts_import: print their arguments.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DRATEMEXResComm VERB FOLDER [SETTING]");
                return 1;
            }
            string verb = args[0].ToLowerInvariant(), folder = args[1];
            string setting = args.Length > 2 ? args[2] : "1";
            switch (verb)
            {
                case "res":
                case "efc":
                    string file = verb == "res" ? "CommRes_Result.dat" : "Efc_Result.dat";
                    File.WriteAllLines(Path.Combine(folder, file), new string[] { setting, verb + "|" + folder }, Encoding.Default);
                    return 0;
                case "edps":
                    File.WriteAllText(Path.Combine(folder, "Edps_Result.dat"), "edps=" + folder, Encoding.Default);
                    return 0;
                case "dts_export":
                case "dts_import":
                    Console.WriteLine(string.Join(Environment.NewLine, args));
                    return 0;
            }
            Console.Error.WriteLine("unknown verb " + args[0]);
            return 1;
        }
    }
}
