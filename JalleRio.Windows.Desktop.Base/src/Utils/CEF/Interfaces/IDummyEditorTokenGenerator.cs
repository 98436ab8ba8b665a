/*
 * MEF-exported generator of editor tokens, each returned as a JSON string. Six methods are keyed
 * by a lid string: all tokens, storage tokens, storage read, write and version, and preview save.
 * Others take an object, frame or style id or an upload file, and the rest take no input.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface IDummyEditorTokenGenerator
    {
        string GenerateAllTokensJson(string lid);
        string GenerateStorageTokensJson(string lid);

        string GenerateStorageReadTokenJson(string lid);

        string GenerateStorageWriteTokenJson(string lid);

        string GenerateStorageVersionTokenJson(string lid);

        string GenerateLegacyLogTokenJson();

        string GeneratePreviewSaveTokenJson(string lid);

        string GenerateListPersonalLibraryTokenJson();

        string GenerateAddObjectToPersonalLibraryTokenJson();

        string GenerateDeleteObjectFromPersonalLibraryTokenJson(string objectId);

        string GenerateImageRecommendationsTokenJson();

        string GenerateImageSearchTokenJson();

        string GenerateFrameRecommendationsTokenJson();

        string GenerateInsertRecommendedFrameTokenJson(string frameId);

        string GenerateFrameSearchTokenJson();

        string GenerateListUserStylesTokenJson();

        string GenerateCreateUserStyleTokenJson();

        string GenerateDeleteUserStyleTokenJson(string styleId);

        string GenerateMediaUploadInitTokenJson();

        /// <summary>
        /// Unlike the other generators, this one takes an EditorMediaUploadFile rather than a
        /// string or nothing.
        /// </summary>
        string GenerateMediaUploadSuccessTokenWithoutConversionJson(EditorMediaUploadFile fileToUpload);
        string GenerateMediaConversionTokenJson();

        string GenerateMeetingTokenJson();
    }
}
