/*
 * Two editor kinds; neither member name appears in its string.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum LegacySourceFieldValues
    {
        [LogFieldValue("desktop_jsclient")]
        JsEditor,

        [LogFieldValue("desktop")]
        FlashEditor
    }
}
