/*
 * MEF contract with a single asynchronous call that sends a feedback message.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IDesktopFeedbackService
    {
        Task SendFeedbackAsync(string message);
    }
}
