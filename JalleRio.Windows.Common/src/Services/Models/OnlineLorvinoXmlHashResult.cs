/*
 * Reports whether a document exists online and, when it does, its XML hash.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public class OnlineLorvinoXmlHashResult
    {
        public OnlineLorvinoXmlHashResult(string hash)
        {
            Hash = hash;
            // A null or empty hash means the document counts as absent.
            LorvinoExists = !string.IsNullOrEmpty(hash);
        }

        /// <summary>
        /// Sets existence without a hash, so Hash stays null.
        /// </summary>
        public OnlineLorvinoXmlHashResult(bool lorvinoExists)
        {
            LorvinoExists = lorvinoExists;
        }

        public string Hash { get; private set; }
        public bool LorvinoExists { get; private set; }
    }
}
