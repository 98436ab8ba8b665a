/*
 * Builds string ids for app windows, one per window kind and lid, plus a fixed main window id.
 * Lid-based factories return null for an invalid lid.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    using Common.Models;
    using Common.Services.Models;

    using System;

    public class WindowId : IdBase
    {
        /// <summary>
        /// The id text is the type name, an underscore and the lid value: an Editor window for lid
        /// value "abc" gets "Editor_abc", so each window kind of one lid gets its own id.
        /// </summary>
        public WindowId(Lid lid, LorvinoWindowType windowType)
            : this($"{windowType}_{lid.Value}", windowType)
        {
        }

        private WindowId(string id)
        {
            this.Value = id;
        }

        private WindowId(string id, LorvinoWindowType windowType)
        {
            this.Value = id;
            this.WindowType = windowType;
        }

        private LorvinoWindowType? WindowType { get; }

        /// <summary>
        /// True for Editor, CoreFollow and PresenterView; PdfExport, TemplateChooser and
        /// MainWindow, whose type is null, are not modal.
        /// </summary>
        public bool IsModal => this.WindowType == LorvinoWindowType.Editor || this.WindowType == LorvinoWindowType.CoreFollow || this.WindowType == LorvinoWindowType.PresenterView;

        public static WindowId MainWindow { get; } = new WindowId("MainWindow");

        public static WindowId CreateLorvinoWindowId(Lid lid)
        {
            if (!lid.IsValid())
            {
                return null;
            }

            return new WindowId(lid, LorvinoWindowType.Editor);
        }

        public static WindowId CreatePresenterViewWindowId(Lid lid)
        {
            if (!lid.IsValid())
            {
                return null;
            }

            return new WindowId(lid, LorvinoWindowType.PresenterView);
        }

        public static WindowId CreatePdfExportWindowId(Lid lid)
        {
            if (!lid.IsValid())
            {
                return null;
            }

            return new WindowId(lid, LorvinoWindowType.PdfExport);
        }

        /// <summary>
        /// A new GUID on each call, so no two template chooser ids share a value.
        /// </summary>
        public static WindowId CreateNewTemplateChooserWindowId()
        {
            return new WindowId(Guid.NewGuid().ToString(), LorvinoWindowType.TemplateChooser);
        }

        /// <summary>
        /// Uses the follow URL itself as the id, with no type prefix.
        /// </summary>
        public static WindowId CreateFollowWindowId(FollowHtml followHtml)
        {
            return new WindowId(followHtml.Url, LorvinoWindowType.CoreFollow);
        }
    }
}
