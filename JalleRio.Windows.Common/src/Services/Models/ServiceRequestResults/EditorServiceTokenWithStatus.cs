namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Token handed to the editor as the reply of a token request.
    /// </summary>
    public class EditorServiceTokenWithStatus : EditorServiceToken {
    }
}
