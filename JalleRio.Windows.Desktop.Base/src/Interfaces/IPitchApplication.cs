/*
 * Extends ILorvinoApplication with a settable initial scheme URL and a list of additional editor
 * features.
 */
namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface IPitchApplication : ILorvinoApplication
    {
        string InitialSchemeUrl { get; set; }

        string[] AdditionalEditorFeatureList { get; }
    }
}
