/*
 * Meeting message identifiers with explicit codes: ClientHello 0x41, ServerHello 0x42.
 */
namespace JalleRio.Windows.Common.Services.Models.Meeting
{
    public enum MeetingMessageId
    {
        ClientHello = 0x41,
        ServerHello = 0x42,
    }
}
