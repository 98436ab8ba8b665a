/*
 * Lorvino window kinds: editor, CoreFollow, presenter view, PDF export, template chooser.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    public enum LorvinoWindowType
    {
        Editor,

        CoreFollow,

        PresenterView,

        PdfExport,

        TemplateChooser
    }
}
