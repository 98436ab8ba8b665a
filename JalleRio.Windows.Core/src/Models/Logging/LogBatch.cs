/*
 * Pairs a file name with a log batch held as JSON text.
 */
namespace JalleRio.Windows.Core.Models.Logging
{
    public class LogBatch
    {
        public string FileName { get; set; }

        public string JsonLogBatch { get; set; }
    }
}
