// Stand-in for the Mindscape.Raygun4Net crash-reporting client, a web service not rebuilt here; written from the project's callers: see README.md.
namespace Mindscape.Raygun4Net.Messages
{
    /// <summary>
    /// Who a report is about: an identifier (the device id) and, when known, the user's id.
    /// </summary>
    public class RaygunIdentifierMessage
    {
        public RaygunIdentifierMessage(string user)
        {
            Identifier = user;
        }

        public string Identifier { get; set; }

        public string UUID { get; set; }
    }
}
