/*
 * Reads command-line arguments into two flags: whether to bring the app to the front after start,
 * and whether logging to the debug window stays on. An argument counts only if the whole argument
 * equals the constant text, compared ordinally and ignoring case. So "/activateApp" or
 * "activateapp=1" do not match. Subclasses can override Parse and reuse the matching helpers.
 */
namespace JalleRio.Windows.Desktop.Utils.App
{
    using System;
    using System.Linq;

    public class ArgumentParserBase
    {
        public const string BringToFrontAfterStartArgument = "activateApp";

        public const string IsLoggingToDebugWindowArgument = "hidedebuglog";

        public bool BringToFrontAfterStart { get; private set; }

        public bool IsLoggingToDebugWindow { get; private set; }

        /// <summary>
        /// A null array returns false and leaves both flags as they were, which is false on a fresh
        /// instance; otherwise it returns true. Example: {"HIDEDEBUGLOG"} gives
        /// BringToFrontAfterStart false and IsLoggingToDebugWindow false, and an empty array gives
        /// false and true.
        /// </summary>
        public virtual bool Parse(string[] args)
        {
            if (args == null)
            {
                return false;
            }

            this.BringToFrontAfterStart = args.Any(this.IsBringToFrontAfterStartArgument);
            this.IsLoggingToDebugWindow = !args.Any(this.IsMatchingText(IsLoggingToDebugWindowArgument));

            return true;
        }

        protected bool IsBringToFrontAfterStartArgument(string argument)
        {
            return this.IsMatchingText(BringToFrontAfterStartArgument)(argument);
        }

        /// <summary>
        /// Returns a predicate so it can be passed straight to Any; a null argument never matches a
        /// non-null text.
        /// </summary>
        protected Func<string, bool> IsMatchingText(string text)
        {
            return argument => string.Equals(argument, text, StringComparison.OrdinalIgnoreCase);
        }
    }
}
