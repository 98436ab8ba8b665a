/*
 * Splits command-line arguments into .pez file paths and all other arguments, which are kept as
 * CEF arguments.
 */
using System;
using System.Linq;

namespace NorbeTia.Utils.App
{
    public class CoreArgumentParser
    {
        public bool HavePezFilePathArgument
        {
            // False before Parse runs or after it gets null, since PezFilePaths then stays null
            // and the comparison is false.
            get { return PezFilePaths?.Length > 0; }
        }

        public string[] PezFilePaths { get; private set; }
        public string[] CefArguments { get; private set; }

        public void Parse(String[] args)
        {
            if (args == null)
                return;

            // Case-insensitive suffix match, so "Deck.PEZ" counts; every argument goes into
            // exactly one of the two arrays, in its original order.
            PezFilePaths = args.Where(x => x.EndsWith(".pez", StringComparison.OrdinalIgnoreCase)).ToArray();
            CefArguments = args.Where(x => !x.EndsWith(".pez", StringComparison.OrdinalIgnoreCase)).ToArray();
        }
    }
}
