/*
 * Turns presentation XML into a PdomObject summary, and rewrites uploaded media references in that
 * XML, by calling functions on a script engine passed in as a dynamic object. Both public methods
 * first call parseXmlToLorvinoDom and check the result with PdomErrorHandler. They then pass the
 * parsed lorvino member to a second engine function. Failures are logged and turned into a
 * fallback result instead of being thrown. The private helpers walk script arrays by index up to
 * their length member, since engine values are handled only as dynamic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.PdomIntegration.Interfaces;
using JalleRio.Windows.PdomIntegration.Utils;

namespace JalleRio.Windows.PdomIntegration
{
    public class LorvinoParser : ILorvinoParser
    {
        private readonly IStructuredLogging structuredLogging;
        private readonly IMediaAssetFactory mediaAssetFactory;
        private readonly ISerializationHelper serializationHelper;

        public LorvinoParser(
            IStructuredLogging structuredLogging, 
            IMediaAssetFactory mediaAssetFactory,
            ISerializationHelper serializationHelper)
        {
            this.structuredLogging = structuredLogging;
            this.mediaAssetFactory = mediaAssetFactory;
            this.serializationHelper = serializationHelper;
        }

        public UpdatedXmlResult UpdateUploadedMediaEntities(
            dynamic jsEngine, 
            string xml,
            IDictionary<string, UploadMediaEntity> uploadedMediaEntities)
        {
            // Blank or whitespace-only XML never reaches the engine and comes back as given, with
            // no hash.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new UpdatedXmlResult
                {
                    Xml = xml,
                    Hash = null
                };
            }

            try
            {
                // The map of uploaded entities is serialized first, and the script function
                // receives it in that form.
                var mediaEntities = this.serializationHelper.Serialize(uploadedMediaEntities);

                dynamic parsed = jsEngine.parseXmlToLorvinoDom(xml);
                // Errors reported by the parse are raised here, so the catch below logs them and
                // the original XML is returned.
                PdomErrorHandler.ThrowAggregateExceptionOnErrors(parsed);

                dynamic updatedXmlResult = jsEngine.updateUploadedMediaEntities(parsed.lorvino, mediaEntities);

                return new UpdatedXmlResult
                {
                    Xml = (string)updatedXmlResult.xml,
                    Hash = (string)updatedXmlResult.contentHash
                };
            }
            catch (Exception ex)
            {
                this.structuredLogging.LogException(ex);
                // Any failure, including a script error or a failed string cast of xml or
                // contentHash, yields the input XML unchanged with a null hash. Callers can only
                // tell that no update happened from the null Hash.
                return new UpdatedXmlResult()
                {
                    Xml = xml,
                    Hash = null
                };
            }
        }

        public PdomObject Parse(dynamic jsEngine, string xml)
        {
            // Only null or empty input returns early here, so whitespace-only XML still goes to
            // the parser, unlike in UpdateUploadedMediaEntities.
            if (String.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                dynamic parsed = jsEngine.parseXmlToLorvinoDom(xml);
                PdomErrorHandler.ThrowAggregateExceptionOnErrors(parsed);

                // A parse can come back without errors and still have no lorvino member. In that
                // case the result is null, the same as for empty input.
                if (PdomErrorHandler.IsUndefined(parsed.lorvino))
                {
                    return null;
                }

                dynamic lorvinoInfo = jsEngine.getLorvinoInfo(parsed.lorvino);

                // MediaAssets keeps only assets that pass IsValidMediaAsset, and the font names
                // are deduplicated without regard to case.
                var info = new PdomObject()
                {
                    MediaAssets = GetMediaAssets(lorvinoInfo.mediaAssets, this.mediaAssetFactory).ToArray(),
                    FontFileNames = GetUniqueStringValues(lorvinoInfo.fonts),
                    HasVoiceOver = lorvinoInfo.hasVoiceOver,
                    HasBackgroundSound = lorvinoInfo.hasBackgroundSound,
                    PitchContentHash = lorvinoInfo.pitchContentHash
                };

                return info;
            }
            catch (Exception ex)
            {
                // A failure returns null, the same as empty or lorvino-less input, so a null
                // result does not say which case happened.
                this.structuredLogging.LogException(ex);
                return null;
            }
        }

        private List<MediaAsset> GetMediaAssets(dynamic mediaAssets, IMediaAssetFactory mediaAssetFactory)
        {
            var mediaAssetList = new List<MediaAsset>();

            // Reads each kind's key string from the LorvinoParserAttribute on its enum member.
            // These strings must match the member names of the script's mediaAssets object, or the
            // assets fall to the unknown factory.
            Func<MediaAssetKind, String> mediaAssetKind = x => x.GetAttribute<LorvinoParserAttribute>().MediaAssetKind;

            var mediaAssetFactories = new Dictionary<string, Func<dynamic, MediaAsset>>
            {
                { mediaAssetKind(MediaAssetKind.Image), 
                    assetInfo => mediaAssetFactory.CreateImageMediaAsset(assetInfo.onlineAssetId, assetInfo.onlineAssetUrl) },
                { mediaAssetKind(MediaAssetKind.Pdf), 
                    assetInfo => mediaAssetFactory.CreatePdfMediaAsset(assetInfo.onlineAssetId, 
                                assetInfo.onlineAssetUrl, 
                                GetList<int>(assetInfo.pageNumbers)) },
                { mediaAssetKind(MediaAssetKind.Swf),
                    assetInfo => mediaAssetFactory.CreateSwfMediaAsset(assetInfo.onlineAssetId, assetInfo.onlineAssetUrl) },
                { mediaAssetKind(MediaAssetKind.Sound),
                    assetInfo => mediaAssetFactory.CreateSoundMediaAsset(assetInfo.onlineAssetId, assetInfo.onlineAssetUrl) },
                { mediaAssetKind(MediaAssetKind.EmbeddedVideo), 
                    assetInfo => mediaAssetFactory.CreateEmbeddedVideoMediaAsset(assetInfo.onlineAssetId, assetInfo.onlineAssetUrl) },
                { mediaAssetKind(MediaAssetKind.YoutubeVideo), 
                    assetInfo => mediaAssetFactory.CreateYoutubeVideoMediaAsset(assetInfo.onlineAssetId) },
                { mediaAssetKind(MediaAssetKind.Logo),
                    assetInfo => mediaAssetFactory.CreateLogoMediaAsset(assetInfo.onlineAssetUrl) }
            };

            // Any kind name missing from the table above gets an unknown asset, still built from
            // its id and url.
            Func<dynamic, MediaAsset> unkownFactory = 
                assetInfo => mediaAssetFactory.CreateUnkownMediaAsset(assetInfo.onlineAssetId, assetInfo.onlineAssetUrl);

            // Each member name is a kind, and its value is a script array of asset info objects.
            // For example, a kind holding three entries leads to three factory calls.
            foreach (string key in mediaAssets.GetDynamicMemberNames())
            {
                Func<dynamic, MediaAsset> factory = mediaAssetFactories.ContainsKey(key) ? mediaAssetFactories[key] : unkownFactory;

                int i = 0;
                while(i < mediaAssets[key].length)
                {
                    MediaAsset mediaAsset = factory(mediaAssets[key][i]);
                    
                    // Assets that fail validation are dropped silently rather than reported.
                    if (mediaAsset.IsValidMediaAsset())
                    {
                        mediaAssetList.Add(mediaAsset);
                    }
                    i++;
                }
            }

            return mediaAssetList;
        }

        /// <summary>
        /// Each element is converted to T through dynamic assignment. An element that cannot
        /// convert throws, and the enclosing Parse then returns null.
        /// </summary>
        private List<T> GetList<T>(dynamic items)
        {
            var list = new List<T>();

            int i = 0;
            while (i < items.length)
            {
                list.Add(items[i]);
                i++;
            }

            return list;
        }

        private string[] GetUniqueStringValues(dynamic items)
        {
            // preserve the case of the strings as they appear on the lorvino
            var hashSet = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

            int i = 0;
            while (i < items.length)
            {
                // With the case-insensitive comparer, the first spelling seen wins: "Arial"
                // followed by "ARIAL" leaves only "Arial".
                hashSet.Add(items[i]);
                i++;
            }

            // The result follows the HashSet's enumeration order, which is not guaranteed to match
            // the order of the input.
            var array = new String[hashSet.Count];
            hashSet.CopyTo(array);

            return array;
        }
    }
}
