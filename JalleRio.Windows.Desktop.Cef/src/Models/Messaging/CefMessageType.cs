/*
 * Numbered message kinds whose explicit values start at 1, so the default value of 0 names no
 * member.
 */
namespace JalleRio.Windows.Desktop.Cef.Models.Messaging
{
    public enum CefMessageType
    {
        RequestLorvinoData = 1,
        ReturnLorvinoData = 2,
        StructuredLogMessage = 3
    }
}
