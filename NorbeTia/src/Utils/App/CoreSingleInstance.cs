/*
 * Single-instance guard for the application. In a second process started with pez file paths, it
 * forwards those paths to the running instance and then reports that this process is not the main
 * one.
 */
using JalleRio.Windows.Desktop.Utils.App;

namespace NorbeTia.Utils.App
{
    public class CoreSingleInstance : SingleInstance
    {
        public const char PezFilePathConcatChar = ';';
        public readonly CoreArgumentParser argumentParser;

        public CoreSingleInstance(string uniqueId, CoreArgumentParser argumentParser) :
            base(uniqueId, "Lorvino")
        {
            this.argumentParser = argumentParser;
        }

        public override bool CheckAndNotify()
        {
            var isMainInstance = base.CheckAndNotify();

            // The main instance keeps its own arguments; only a secondary instance forwards its
            // paths.
            if (!isMainInstance && argumentParser.HavePezFilePathArgument)
            {
                // Paths are joined with ';', so "a.pez" and "b.pez" are sent as "a.pez;b.pez".
                var pezFilePathsToSend = string.Join(PezFilePathConcatChar.ToString(), argumentParser.PezFilePaths);
                SendStringDataToRunningInstance(pezFilePathsToSend);
            }
            return isMainInstance;
        }
    }
}
