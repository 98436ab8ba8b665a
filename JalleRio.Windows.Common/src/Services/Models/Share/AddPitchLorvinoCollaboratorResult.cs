namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// Outcome of adding a collaborator, with the one added when it succeeded.
    /// </summary>
    public class AddPitchLorvinoCollaboratorResult {
        public AddPitchLorvinoCollaboratorResultType Result { get; set; }

        public SimplePitchLorvinoCollaborator AddedCollaborator { get; set; }
    }
}
