/*
 * Parses, normalizes and rewrites presentation XML that travels as zlib-compressed content. It
 * covers image and video objects, sound tracks with the path play tracks that point at them, the
 * logo named in the style CSS, the hash node and the sync block. Each public operation loads the
 * text into a fresh XmlDocument and walks image/video objects first, then sounds, then the style
 * node. It then serializes the document back through GenerateXml. ConvertToPezCompatibleXml turns
 * local-host media URLs into bare file names, while ConvertFromPezCompatibleXml maps references
 * not starting with http onto hashed local-host URLs. No state is kept between calls beyond the
 * injected services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils;

// ReSharper disable once CheckNamespace
namespace NorbeTia.Utils
{
	public class CoreLorvinoXmlProcessor : LorvinoXmlProcessor, ICoreLorvinoXmlProcessor
	{
		/// <summary>
		/// Selects every object element at any depth whose type attribute is image or video; the
		/// constant it uses may be declared below because consts are compile-time values.
		/// </summary>
		private static readonly string ImageVideoObjectXPath = string.Format("//object[@{0}=\"image\" or @{0}=\"video\"]", ImageVideoObjectTypeNode);
		private const string HashXPath = "/zuiprezi/hash";
		private const string CssStyleXPath = "/zuiprezi/style";
		private const string ImageVideoObjectTypeNode = "type";
		private const string ImageVideoObjectPropertiesNode = "resource";
		private const string ImageVideoObjectIdNode = "id";
		private const string ImageVideoObjectUrlNode = "url";
		private const string ImageVideoObjectSourceNode = "source";
		private const string ImageVideoObjectSourceUrlNode = "sourceUrl";
		/// <summary>
		/// Sound tracks are t elements under the sound node; the parent sound node may carry a
		/// bgTrackId naming one of them.
		/// </summary>
		private const string AudioObjectXPath = "/zuiprezi/sound/t";
		private const string AudioObjectIdAttribute = "id";
		private const string AudioObjectUrlAttribute = "url";
		private const string AudioObjectResourceAttribute = "resource";
		private const string AudioObjectParentBackgroundTrackIdAttribute = "bgTrackId";
		/// <summary>
		/// Play-track steps refer to a sound through their id attribute, so renaming a sound id
		/// means retargeting these as well.
		/// </summary>
		private const string PathPlayTrackObjectXPath = "/zuiprezi/path/s/playTrack";
		private const string PathPlayTrackObjectIdAttribute = "id";
		private const string SyncObjectXPath = "/zuiprezi/sync";
		private const string SyncObjectOidNode = "oid";
		private const string SyncObjectTitleNode = "title";
		private const string SyncObjectHashNode = "hash";

		/// <summary>
		/// Kept locally for direct use; all but the logging helper are also handed to the base
		/// constructor.
		/// </summary>
		private readonly ICompressionLibrary compressionLibrary;
		private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
		private readonly IMediaManager mediaManager;
		private readonly IHashProvider hashProvider;

		public CoreLorvinoXmlProcessor(ICompressionLibrary compressionLibrary, IDiagnosticsLoggingHelper diagnosticsLoggingHelper, IMediaManager mediaManager, IHashProvider hashProvider)
			: base(compressionLibrary, mediaManager, hashProvider)
		{
			this.compressionLibrary = compressionLibrary;
			this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
			this.mediaManager = mediaManager;
			this.hashProvider = hashProvider;
		}

		/// <summary>
		/// The base decodes the byte payload, then image/video URLs are normalized and the hash
		/// node is read. A null from the base passes straight through, and the hash may be null
		/// when the XML has no hash node or fails to parse.
		/// </summary>
		public override LorvinoXml ExtractCompressedLorvinoXmlWithExceptions(byte[] byteArrayContent)
		{
			var lorvinoXml = base.ExtractCompressedLorvinoXmlWithExceptions(byteArrayContent);
			if (null == lorvinoXml)
			{
				return null;
			}

			var decompressedContent = lorvinoXml.Xml;

			// If parsing fails, the content stays as the base returned it, so the result still
			// carries the XML text, just without normalization and with a null hash.
			var hash = GetHashAndNormalizeLorvinoXml(ref decompressedContent);
			return new LorvinoXml(decompressedContent, lorvinoXml.Revision, hash);
		}

		/// <summary>
		/// Decodes base64 to zlib bytes, decompresses them and rejects empty text with
		/// ArgumentException; malformed base64 already throws FormatException from Convert.
		/// </summary>
		public LorvinoXml CreateLorvinoXml(string lorvinoXmlAsBase64, uint revision)
		{
			var compressedContent = Convert.FromBase64String(lorvinoXmlAsBase64);
			var decompressedContent = compressionLibrary.DecompressWithZlib(compressedContent);
			if (string.IsNullOrEmpty(decompressedContent))
			{
				throw new ArgumentException("Xml is null or empty");
			}

			var hash = GetHashAndNormalizeLorvinoXml(ref decompressedContent);
			return new LorvinoXml(decompressedContent, revision, hash);
		}

		public byte[] CreateZuiLorvinoWithRevisionBytes(string lorvinoXmlContent, uint lorvinoXmlVersion)
		{
			// The base64 result is decoded back to raw zlib bytes, which are both the payload and,
			// after decompressing, the check that non-empty text came out.
			var compressedLorvinoXml = Convert.FromBase64String(compressionLibrary.CompressWithZlibAndConvertToBase64(lorvinoXmlContent));
			var decompressedContent = compressionLibrary.DecompressWithZlib(compressedLorvinoXml);
			if (string.IsNullOrEmpty(decompressedContent))
			{
				throw new ArgumentException("Xml is null or empty");
			}

			// BitConverter yields four bytes for the uint revision; they pass through
			// ChangeEndianness and are written first. For example, 100 compressed bytes give a
			// 104-byte array: 4 revision bytes followed by the compressed XML.
			var zuiLorvinoWithVersion = BitConverter.GetBytes(lorvinoXmlVersion);
			zuiLorvinoWithVersion = zuiLorvinoWithVersion.ChangeEndianness();
			var bytesWithRevision = new byte[compressedLorvinoXml.Length + zuiLorvinoWithVersion.Length];
			Buffer.BlockCopy(zuiLorvinoWithVersion, 0, bytesWithRevision, 0, zuiLorvinoWithVersion.Length);
			Buffer.BlockCopy(compressedLorvinoXml, 0, bytesWithRevision, zuiLorvinoWithVersion.Length, compressedLorvinoXml.Length);

			return bytesWithRevision;
		}

		/// <summary>
		/// Rewrites lorvinoXml in place with normalized image and video source URLs and returns
		/// the hash node text. Returns null when there is no hash node or parsing fails; on failure
		/// the ref argument is left unchanged.
		/// </summary>
		public virtual string GetHashAndNormalizeLorvinoXml(ref string lorvinoXml)
		{
			// The hash text is read from the document as loaded and is not recomputed after URLs
			// change. An object lacking a source/url child throws inside the loop and ends in the
			// catch.
			try
			{
				var xmlDocument = new XmlDocument();
				xmlDocument.LoadNormalizedXmlContent(lorvinoXml);

				foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
				{
					NormalizeImageVideObjectUrlIfNeeded(xmlDocument, imgOrVid);
				}

				lorvinoXml = GenerateXml(xmlDocument);

				var hashNode = xmlDocument.SelectSingleNode(HashXPath);
				if (hashNode == null)
				{
					return null;
				}

				return hashNode.InnerText;
			}
			catch (Exception ex)
			{
				diagnosticsLoggingHelper.LogException(ex);
			}

			return null;
		}

		private string GenerateXml(XmlDocument xmlDocument)
		{
			// Omitting the declaration leaves only the root element in the output; the writer is
			// flushed before the StringBuilder is read so buffered text is included.
			var xmlWriterSettings = new XmlWriterSettings()
			                        {
				                        OmitXmlDeclaration = true,
			                        };
			using (var stringWriter = new StringWriter())
			{
				using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
				{
					xmlDocument.WriteTo(xmlWriter);
					xmlWriter.Flush();
					return stringWriter.GetStringBuilder().ToString();
				}
			}
		}

		/// <summary>
		/// Copies resource/url into source/url only when source/url is empty or local and
		/// resource/url is non-empty and not local. For example, a local source with a remote
		/// resource gets the resource URL, while two remote URLs are left alone. The object must
		/// have a source/url child, or the indexers return null and the read throws.
		/// </summary>
		private void NormalizeImageVideObjectUrlIfNeeded(XmlDocument xmlDocument, XmlNode imgOrVid)
		{
			// The resource/url child is optional, hence the null-conditional read.
			var resourceUrl = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectUrlNode))?.InnerText;
			var sourceUrl = imgOrVid[ImageVideoObjectSourceNode][ImageVideoObjectUrlNode].InnerText;
			if (string.IsNullOrEmpty(sourceUrl) || mediaManager.IsLocalUrl(sourceUrl))
			{
				if (!string.IsNullOrEmpty(resourceUrl) && !mediaManager.IsLocalUrl(resourceUrl))
				{
					imgOrVid[ImageVideoObjectSourceNode][ImageVideoObjectUrlNode].InnerText = resourceUrl;
				}
			}
		}

		/// <summary>
		/// Reads only the hash node and leaves media URLs untouched; a parse error is logged and,
		/// like a missing hash node, gives null.
		/// </summary>
		public virtual string GetLorvinoXmlHash(string lorvinoXml)
		{
			try
			{
				var xmlDocument = new XmlDocument();
				xmlDocument.LoadNormalizedXmlContent(lorvinoXml);
				var hashNode = xmlDocument.SelectSingleNode(HashXPath);
				if (hashNode == null)
				{
					return null;
				}

				return hashNode.InnerText;
			}
			catch (Exception ex)
			{
				diagnosticsLoggingHelper.LogException(ex);
			}

			return null;
		}

		/// <summary>
		/// Gathers upload entities in document order: images and videos, then sounds, then at most
		/// one logo from the style CSS. Objects for which no entity comes back are skipped, and XML
		/// or missing-node errors propagate to the caller.
		/// </summary>
		public UploadMediaEntity[] CollectMediaObjects(string lorvinoXmlContent)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadNormalizedXmlContent(lorvinoXmlContent);

			var mediaList = new List<UploadMediaEntity>();

			foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
			{
				var mediaEntity = CreateImageOrVideoEntity(imgOrVid);
				if (mediaEntity != null)
				{
					mediaList.Add(mediaEntity);
				}
			}

			foreach (XmlNode sound in xmlDocument.SelectNodes(AudioObjectXPath))
			{
				var mediaEntity = CreateSoundEntity(sound);
				if (mediaEntity != null)
				{
					mediaList.Add(mediaEntity);
				}
			}

			var cssNode = xmlDocument.SelectSingleNode(CssStyleXPath);
			if (cssNode != null)
			{
				var mediaEntity = CreateLogoEntity(cssNode.InnerText);
				if (mediaEntity != null)
				{
					UploadMediaEntity uploadMediaEntity = mediaEntity.ToUploadMediaEntity();
					uploadMediaEntity.MediaType = MediaType.Logo;
					// A logo whose URL is not on the local media host gets the literal "already
					// uploaded" marker as its resource id; this uses the overridable IsLocalUrl of
					// this class, not the media manager's check.
					if (!IsLocalUrl(uploadMediaEntity.Url))
					{
						uploadMediaEntity.ResourceId = "already uploaded";
					}
					mediaList.Add(uploadMediaEntity);
				}
			}

			return mediaList.ToArray();
		}

		/// <summary>
		/// Builds the entity from resource/url, falling back to source/url. The object id comes
		/// from the id attribute, and the type from the type attribute, where anything other than
		/// image counts as video. Both attributes must exist, or reading Value from a null
		/// attribute throws.
		/// </summary>
		private UploadMediaEntity CreateImageOrVideoEntity(XmlNode imgOrVid)
		{
			var url = GetImageOrVideoResourceUrl(imgOrVid);
			var mediaEntity = mediaManager.CreateMediaEntity(url).ToUploadMediaEntity();
			if (null != mediaEntity)
			{
				mediaEntity.ObjectId = imgOrVid.Attributes[ImageVideoObjectIdNode].Value;
				mediaEntity.MediaType = imgOrVid.Attributes[ImageVideoObjectTypeNode].Value == "image" ? MediaType.Image : MediaType.Video;
				mediaEntity.ResourceId = TryGetImageOrVideoResourceId(imgOrVid);
			}
			return mediaEntity;
		}

		/// <summary>
		/// Prefers resource/id and only then falls back to the trimmed value of the source
		/// element's first child. Any exception in that fallback, such as a missing source or an
		/// element first child whose Value is null, gives null.
		/// </summary>
		private static string TryGetImageOrVideoResourceId(XmlNode imgOrVid)
		{
			var idNode = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectIdNode));
			if (idNode != null)
			{
				return idNode.InnerText;
			}

			try
			{
				// OLD format
				return imgOrVid[ImageVideoObjectSourceNode].FirstChild.Value.Trim();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Same two lookups as TryGetImageOrVideoResourceId in reverse order: the source's
		/// first-child value wins, and resource/id is read only when that throws.
		/// </summary>
		private static string TryGetImageOrVideoResourceIdFromPezXml(XmlNode imgOrVid)
		{
			try
			{
				// OLD presentations
				return imgOrVid[ImageVideoObjectSourceNode].FirstChild.Value.Trim();
			}
			catch
			{
				var idNode = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectIdNode));
				if (idNode != null)
				{
					return idNode.InnerText;
				}
				return null;
			}
		}

		/// <summary>
		/// Resource/url wins; without it the source/url text is returned, which throws if the
		/// object has no source or the source has no url child.
		/// </summary>
		private static string GetImageOrVideoResourceUrl(XmlNode imgOrVid)
		{
			var resourceUrlNode = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectUrlNode));
			if (resourceUrlNode == null)
			{
				// fallback to source.url for backward compatibility
				return imgOrVid[ImageVideoObjectSourceNode][ImageVideoObjectUrlNode].InnerText;
			}
			return resourceUrlNode.InnerText;
		}

		/// <summary>
		/// The track's id attribute becomes both object id and resource id; later steps rely on
		/// ObjectId still holding that original id after ResourceId changes.
		/// </summary>
		private UploadMediaEntity CreateSoundEntity(XmlNode sound)
		{
			var url = sound.Attributes[AudioObjectUrlAttribute].Value;
			var mediaEntity = mediaManager.CreateMediaEntity(url).ToUploadMediaEntity();
			if (null != mediaEntity)
			{
				mediaEntity.ObjectId = mediaEntity.ResourceId = sound.Attributes[AudioObjectIdAttribute].Value;
				mediaEntity.MediaType = MediaType.Audio;
			}
			return mediaEntity;
		}

		/// <summary>
		/// LogoCssHelper extracts the logo URL from the CSS text; a null, empty or whitespace URL
		/// gives null instead of an entity.
		/// </summary>
		public virtual MediaEntity CreateLogoEntity(string cssContent)
		{
			var logoUrl = LogoCssHelper.GetLogoUrl(cssContent);

			if (!String.IsNullOrWhiteSpace(logoUrl))
			{
				return mediaManager.CreateMediaEntity(logoUrl);
			}
			return null;
		}

		/// <summary>
		/// Applies upload results keyed by the media URL found in the document. Matching images and
		/// videos get new resource and source values, and the rest only get URL normalization.
		/// Matching sounds get a new id and url, play tracks follow an entity whose ObjectId equals
		/// their id, and the first Logo entity's key is replaced in the CSS by its new URL.
		/// </summary>
		public string UpdateMediaProperties(string lorvinoXmlContent, IDictionary<string, UploadMediaEntity> updatedMediaEntitiesByUrl)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadNormalizedXmlContent(lorvinoXmlContent);

			foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
			{
				var url = imgOrVid[ImageVideoObjectSourceNode][ImageVideoObjectUrlNode].InnerText;
				UploadMediaEntity uploadMediaEntity;
				// Matching uses source/url, not resource/url, so an object is found by the URL its
				// source element carried.
				if (updatedMediaEntitiesByUrl.TryGetValue(url, out uploadMediaEntity))
				{
					UpdateImageVideoObjectProperties(xmlDocument, imgOrVid, uploadMediaEntity);
				}
				else
				{
					NormalizeImageVideObjectUrlIfNeeded(xmlDocument, imgOrVid);
				}
			}

			foreach (XmlNode sound in xmlDocument.SelectNodes(AudioObjectXPath))
			{
				var url = sound.Attributes[AudioObjectUrlAttribute].Value;
				UploadMediaEntity uploadMediaEntity;
				if (updatedMediaEntitiesByUrl.TryGetValue(url, out uploadMediaEntity))
				{
					UpdateSoundObjectProperties(sound, uploadMediaEntity.ResourceId, uploadMediaEntity.Url);
				}
			}

			foreach (XmlNode pathTrack in xmlDocument.SelectNodes(PathPlayTrackObjectXPath))
			{
				var idAttribute = pathTrack.Attributes[PathPlayTrackObjectIdAttribute];
				// Searches all values by ObjectId rather than by URL, taking the first hit. For
				// example, a sound with id s1 uploaded as resource r9 turns a playTrack id s1 into
				// r9.
				var uploadMediaEntity = updatedMediaEntitiesByUrl.Select(x => x.Value).FirstOrDefault(x => x.ObjectId == idAttribute.Value);
				if (uploadMediaEntity != null)
				{
					idAttribute.Value = uploadMediaEntity.ResourceId;
				}
			}

			var cssNode = xmlDocument.SelectSingleNode(CssStyleXPath);
			if (cssNode != null)
			{
				// Only the first Logo entry is used because of the break; its key, the old URL, is
				// replaced wherever it occurs in the CSS text.
				foreach (var mediaEntity in updatedMediaEntitiesByUrl)
				{
					if (mediaEntity.Value.MediaType == MediaType.Logo)
					{
						cssNode.InnerText = cssNode.InnerText.Replace(mediaEntity.Key, mediaEntity.Value.Url);
						break;
					}
				}
			}

			return GenerateXml(xmlDocument);
		}

		/// <summary>
		/// Runs only the image/video URL normalization and reserializes; unlike
		/// GetHashAndNormalizeLorvinoXml, exceptions are not caught here.
		/// </summary>
		public string NormalizeUrlsIfNeeded(string lorvinoXmlContent)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadNormalizedXmlContent(lorvinoXmlContent);

			foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
			{
				NormalizeImageVideObjectUrlIfNeeded(xmlDocument, imgOrVid);
			}

			return GenerateXml(xmlDocument);
		}

		private static void UpdateSoundObjectProperties(XmlNode sound, string resourceId, string url)
		{
			// The parent's bgTrackId is compared before the track id is overwritten, so a
			// background track keeps naming the same sound; in the other order the comparison
			// would see the new id.
			var parentBackgroundTrackIdAttribute = sound.ParentNode.Attributes[AudioObjectParentBackgroundTrackIdAttribute];
			var idAttribute = sound.Attributes[AudioObjectIdAttribute];
			if (parentBackgroundTrackIdAttribute != null && parentBackgroundTrackIdAttribute.Value == idAttribute.Value)
			{
				parentBackgroundTrackIdAttribute.Value = resourceId;
			}
			idAttribute.Value = resourceId;
			// The url attribute must already exist; only its value is replaced.
			sound.Attributes[AudioObjectUrlAttribute].Value = url;
		}

		/// <summary>
		/// Writes the uploaded resource id and URL into resource/id and resource/url, creating them
		/// if absent. When a source element exists, the resource id goes into its first child and
		/// the URL into source/url, which is created if needed.
		/// </summary>
		private static void UpdateImageVideoObjectProperties(XmlDocument xmlDocument, XmlNode imgOrVid, UploadMediaEntity uploadedMediaEntity)
		{
			var resourceUrlNode = AddOrUpdateImageVideoResourceNode(xmlDocument, imgOrVid, uploadedMediaEntity);

			var sourceUrlNode = imgOrVid.SelectSingleNode(ImageVideoObjectSourceNode);
			if (sourceUrlNode != null)
			{
				if (sourceUrlNode.FirstChild != null)
				{
					sourceUrlNode.FirstChild.InnerText = uploadedMediaEntity.ResourceId;
				}

				var individualSourceUrlNode = sourceUrlNode.SelectSingleNode(ImageVideoObjectUrlNode);
				if (individualSourceUrlNode == null)
				{
					individualSourceUrlNode = xmlDocument.CreateNode(XmlNodeType.Element, ImageVideoObjectUrlNode, null);
					sourceUrlNode.AppendChild(individualSourceUrlNode);
				}
				// Since this runs after the first-child assignment, a source whose first child is
				// the url element ends up holding the URL rather than the resource id.
				individualSourceUrlNode.InnerText = uploadedMediaEntity.Url;
			}
		}

		/// <summary>
		/// Missing resource, id and url elements are created without a namespace and appended last;
		/// their text is then overwritten and the url element is returned.
		/// </summary>
		private static XmlNode AddOrUpdateImageVideoResourceNode(XmlDocument xmlDocument, XmlNode imgOrVid, UploadMediaEntity uploadedMediaEntity)
		{
			XmlNode resourceNode = imgOrVid.SelectSingleNode(ImageVideoObjectPropertiesNode);
			if (resourceNode == null)
			{
				resourceNode = xmlDocument.CreateNode(XmlNodeType.Element, ImageVideoObjectPropertiesNode, null);
				imgOrVid.AppendChild(resourceNode);
			}
			var idNode = resourceNode.SelectSingleNode(ImageVideoObjectIdNode);
			if (idNode == null)
			{
				idNode = xmlDocument.CreateNode(XmlNodeType.Element, ImageVideoObjectIdNode, null);
				resourceNode.AppendChild(idNode);
			}
			idNode.InnerText = uploadedMediaEntity.ResourceId;

			var resourceURLNode = resourceNode.SelectSingleNode(ImageVideoObjectUrlNode);
			if (resourceURLNode == null)
			{
				resourceURLNode = xmlDocument.CreateNode(XmlNodeType.Element, ImageVideoObjectUrlNode, null);
				resourceNode.AppendChild(resourceURLNode);
			}
			resourceURLNode.InnerText = uploadedMediaEntity.Url;

			return resourceURLNode;
		}

		/// <summary>
		/// Collects the same entities as CollectMediaObjects while rewriting each node for the
		/// file-name form. Local-host media are renamed to the last URL segment, and other media
		/// keep a resource reference. Sounds with a usable file name, and the logo, take that last
		/// segment as ResourceId.
		/// </summary>
		public ConvertToPezCompatibleResult ConvertToPezCompatibleXml(string lorvinoXmlContent)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadNormalizedXmlContent(lorvinoXmlContent);

			var mediaList = new List<UploadMediaEntity>();

			foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
			{
				var mediaEntity = CreateImageOrVideoEntity(imgOrVid);
				if (mediaEntity != null)
				{
					mediaList.Add(mediaEntity);
					UpdateImageOrVideoNodeToBePezCompatible(xmlDocument, imgOrVid, mediaEntity);
				}
			}

			foreach (XmlNode sound in xmlDocument.SelectNodes(AudioObjectXPath))
			{
				var mediaEntity = CreateSoundEntity(sound);
				if (mediaEntity != null)
				{
					mediaList.Add(mediaEntity);
					// Every play track is passed with each sound so that a renamed local sound can
					// retarget the steps that used its old id.
					UpdateSoundNodeToBePezCompatible(sound, mediaEntity, xmlDocument.SelectNodes(PathPlayTrackObjectXPath));
				}
			}

			var cssNode = xmlDocument.SelectSingleNode(CssStyleXPath);
			if (cssNode != null)
			{
				var mediaEntity = CreateLogoEntity(cssNode.InnerText);
				if (mediaEntity != null)
				{
					UploadMediaEntity uploadMediaEntity = mediaEntity.ToUploadMediaEntity();
					uploadMediaEntity.MediaType = MediaType.Logo;
					mediaList.Add(uploadMediaEntity);
					// The logo's resource id is the last path segment of its URL; only a
					// local-host logo has that URL replaced by the file name inside the CSS.
					var resourceId = GetFileNameFromUrl(uploadMediaEntity.Url);
					uploadMediaEntity.ResourceId = resourceId;
					if (IsLocalUrl(mediaEntity.Url))
					{
						cssNode.InnerText = cssNode.InnerText.Replace(uploadMediaEntity.Url, resourceId);
					}
				}
			}
			return new ConvertToPezCompatibleResult(GenerateXml(xmlDocument), mediaList.ToArray());
		}

		/// <summary>
		/// Nothing changes when the URL has no usable slash. For a local URL, the file name
		/// replaces the source's first child, source/url, resource/url and resource/id, and it
		/// becomes ResourceId if a source exists. Otherwise the resource node receives the entity's
		/// id and URL, and source/url gets the resource id carrying the file's extension.
		/// </summary>
		private void UpdateImageOrVideoNodeToBePezCompatible(XmlDocument xmlDocument, XmlNode imgOrVid, UploadMediaEntity mediaEntity)
		{
			var resourceId = GetFileNameFromUrl(mediaEntity.Url);
			if (resourceId == null)
			{
				return;
			}

			if (IsLocalUrl(mediaEntity.Url))
			{
				var sourceUrlNode = imgOrVid.SelectSingleNode(ImageVideoObjectSourceNode);
				if (sourceUrlNode != null)
				{
					if (sourceUrlNode.FirstChild != null)
					{
						sourceUrlNode.FirstChild.InnerText = resourceId;
					}

					var individualSourceUrlNode = sourceUrlNode.SelectSingleNode(ImageVideoObjectUrlNode);
					if (individualSourceUrlNode != null)
					{
						individualSourceUrlNode.InnerText = resourceId;
					}
					mediaEntity.ResourceId = resourceId;
				}

				var resourceUrlNode = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectUrlNode));
				if (resourceUrlNode != null)
				{
					resourceUrlNode.InnerText = resourceId;
				}

				var resourceIdNode = imgOrVid.SelectSingleNode(string.Format("{0}/{1}", ImageVideoObjectPropertiesNode, ImageVideoObjectIdNode));
				if (resourceIdNode != null)
				{
					resourceIdNode.InnerText = resourceId; //only for files fetched from file:// url
				}
			}
			else
			{
				AddOrUpdateImageVideoResourceNode(xmlDocument, imgOrVid, mediaEntity);

				var sourceUrlNode = imgOrVid.SelectSingleNode(ImageVideoObjectSourceNode);
				if (sourceUrlNode != null)
				{
					var individualSourceUrlNode = sourceUrlNode.SelectSingleNode(ImageVideoObjectUrlNode);
					if (individualSourceUrlNode != null)
					{
						var extensionFromUrl = Path.GetExtension(resourceId);
						// Appends the file-name extension unless the resource id already ends in
						// it, ignoring case. For example, id abc with file photo.JPG gives
						// abc.JPG, while id abc.jpg stays abc.jpg.
						var resourceIdWithExtension = string.Equals(extensionFromUrl, Path.GetExtension(mediaEntity.ResourceId), StringComparison.OrdinalIgnoreCase)
							                              ? mediaEntity.ResourceId
							                              : mediaEntity.ResourceId + extensionFromUrl;
						individualSourceUrlNode.InnerText = resourceIdWithExtension;
					}
				}
			}
		}

		/// <summary>
		/// A local sound takes the file name as both id and url, gets resource set to the literal
		/// "null", and matching play tracks are retargeted. A remote sound keeps its id, takes the
		/// file name as url and stores the full URL in resource. The resource attribute must
		/// already exist.
		/// </summary>
		private void UpdateSoundNodeToBePezCompatible(XmlNode sound, UploadMediaEntity mediaEntity, XmlNodeList pathTracks)
		{
			var resourceId = GetFileNameFromUrl(mediaEntity.Url);
			if (resourceId == null)
			{
				return;
			}

			if (IsLocalUrl(mediaEntity.Url))
			{
				UpdateSoundObjectProperties(sound, resourceId, resourceId);

				// ConvertPezSoundNodeToBeCompatible treats this literal "null" as no resource and
				// reads the url attribute instead.
				sound.Attributes[AudioObjectResourceAttribute].Value = "null";

				foreach (XmlNode pathTrack in pathTracks)
				{
					// Only play tracks referring to this sound's original id are retargeted.
					var trackIdAttribute = pathTrack.Attributes[PathPlayTrackObjectIdAttribute];
					if (trackIdAttribute != null && trackIdAttribute.Value == mediaEntity.ObjectId)
					{
						trackIdAttribute.Value = resourceId;
					}
				}
			}
			else
			{
				UpdateSoundObjectProperties(sound, mediaEntity.ResourceId, resourceId);
				sound.Attributes[AudioObjectResourceAttribute].Value = mediaEntity.Url;
			}
			// Set last because the node updates above still needed the original id held in
			// ObjectId and ResourceId.
			mediaEntity.ResourceId = resourceId;
		}

		/// <summary>
		/// Returns the text after the last slash, for example a/b.png gives b.png. No slash, or a
		/// slash only at index 0, gives null.
		/// </summary>
		private string GetFileNameFromUrl(string url)
		{
			var lastIndexOfSlash = url.LastIndexOf('/');
			if (lastIndexOfSlash > 0 && lastIndexOfSlash < url.Length)
			{
				return url.Substring(lastIndexOfSlash + 1);
			}
			return null;
		}

		/// <summary>
		/// Case-sensitive substring test for the fixed local media host that GetPezObjectUrl also
		/// builds; a null URL throws.
		/// </summary>
		public virtual bool IsLocalUrl(string mediaUrl)
		{
			return mediaUrl.Contains("local.media.example");
		}

		/// <summary>
		/// Maps image/video, sound and logo references not starting with http onto hashed
		/// local-host URLs and returns one entity per URL, keeping the first. The sync node's oid,
		/// title and hash are read and its content removed; an empty sync hash falls back to the
		/// top-level hash node.
		/// </summary>
		public ConvertFromPezCompatibleResult ConvertFromPezCompatibleXml(string lorvinoXmlContent)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadNormalizedXmlContent(lorvinoXmlContent);

			var mediaEntities = new Dictionary<string, PezMediaEntity>();

			foreach (XmlNode imgOrVid in xmlDocument.SelectNodes(ImageVideoObjectXPath))
			{
				var mediaEntity = ConvertPezImageOrVideoNodeToBeCompatible(imgOrVid);
				// Later objects with an already seen URL are still rewritten in the XML but add no
				// entity.
				if (mediaEntity != null && !mediaEntities.ContainsKey(mediaEntity.Url))
				{
					mediaEntities[mediaEntity.Url] = mediaEntity;
				}
			}

			foreach (XmlNode sound in xmlDocument.SelectNodes(AudioObjectXPath))
			{
				var mediaEntity = ConvertPezSoundNodeToBeCompatible(sound);
				if (mediaEntity != null && !mediaEntities.ContainsKey(mediaEntity.Url))
				{
					mediaEntities[mediaEntity.Url] = mediaEntity;
				}
			}

			var cssNode = xmlDocument.SelectSingleNode(CssStyleXPath);
			var mediaLogoEntity = ConvertPezLogoNodeToBeCompatible(cssNode);
			if(mediaLogoEntity != null && !mediaEntities.ContainsKey(mediaLogoEntity.Url))
			{
				mediaEntities[mediaLogoEntity.Url] = mediaLogoEntity;
			}

			var oid = string.Empty;
			var title = string.Empty;
			var hash = string.Empty;

			var syncNode = xmlDocument.SelectSingleNode(SyncObjectXPath);
			if (syncNode != null)
			{
				var oidNode = syncNode.SelectSingleNode(SyncObjectOidNode);
				if (oidNode != null)
				{
					oid = oidNode.InnerText;
				}
				var titleNode = syncNode.SelectSingleNode(SyncObjectTitleNode);
				if (titleNode != null)
				{
					title = titleNode.InnerText;
				}
				var hashNode = syncNode.SelectSingleNode(SyncObjectHashNode);
				if (hashNode != null)
				{
					hash = hashNode.InnerText;
				}

				//clear the contents of the <sync> node
				syncNode.RemoveAll();
			}
			
			if (string.IsNullOrEmpty(hash))
			{
				var hashNode = xmlDocument.SelectSingleNode(HashXPath);
				if(hashNode != null)
				{
					hash = hashNode.InnerText;
				}
			}

			return new ConvertFromPezCompatibleResult(GenerateXml(xmlDocument), mediaEntities.Values.ToArray())
			{
				Oid = Oid.Create(oid),
				Title = title,
				Hash = hash
			};
		}

		/// <summary>
		/// The entity URL comes from the hashed mapping of resource/url, or source/url without it.
		/// OriginalFileName is the XML's resource id with the URL's extension added when missing,
		/// and source/url is rewritten to the entity URL.
		/// </summary>
		private PezMediaEntity ConvertPezImageOrVideoNodeToBeCompatible(XmlNode imgOrVid)
		{
			var originalResourceUrl = GetImageOrVideoResourceUrl(imgOrVid);
			var resourceUrl = GetPezObjectUrl(originalResourceUrl);
			
			var mediaEntity = mediaManager.CreateMediaEntity(resourceUrl).ToPezMediaEntity();

			if (mediaEntity != null)
			{
				var extension = GetExtension(resourceUrl);
				var resourceId = TryGetImageOrVideoResourceIdFromPezXml(imgOrVid);
				mediaEntity.OriginalFileName = resourceId.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? resourceId :  resourceId + extension;
				// Only relative references such as images/a.png are kept as the alternate name.
				if (!Uri.IsWellFormedUriString(originalResourceUrl, UriKind.Absolute))
				{
					// relative url -> save the original as an alternate name
					mediaEntity.OriginalFileNameAlternate = originalResourceUrl;
				}

				var sourceUrlNode = imgOrVid.SelectSingleNode(ImageVideoObjectSourceNode);
				if (sourceUrlNode != null)
				{
					var individualSourceUrlNode = sourceUrlNode.SelectSingleNode(ImageVideoObjectUrlNode);
					if (individualSourceUrlNode != null)
					{
						individualSourceUrlNode.InnerText = mediaEntity.Url;
					}
				}
			}
			return mediaEntity;
		}

		/// <summary>
		/// The resource attribute holds the original reference; empty or "null" means the url
		/// attribute is used and resource is reset to "null". A rewritten reference keeps the
		/// original as OriginalFileName. An unchanged http URL gets resource "null" and its last
		/// path segment as OriginalFileName.
		/// </summary>
		private PezMediaEntity ConvertPezSoundNodeToBeCompatible(XmlNode sound)
		{
			var originalUrl = sound.Attributes[AudioObjectResourceAttribute].Value;

			if (string.IsNullOrEmpty(originalUrl) || originalUrl == "null")
			{
				originalUrl = sound.Attributes[AudioObjectUrlAttribute].Value;
				sound.Attributes[AudioObjectResourceAttribute].Value = "null";
			}

			var resourceUrl = GetPezObjectUrl(originalUrl);
			var mediaEntity = mediaManager.CreateMediaEntity(resourceUrl).ToPezMediaEntity();

			if (mediaEntity != null)
			{
				if (resourceUrl != originalUrl)
				{
					sound.Attributes[AudioObjectUrlAttribute].Value = resourceUrl;
					mediaEntity.OriginalFileName = originalUrl;
				}
				else
				{
					sound.Attributes[AudioObjectUrlAttribute].Value = resourceUrl;
					sound.Attributes[AudioObjectResourceAttribute].Value = "null";
					mediaEntity.OriginalFileName = GetFileNameFromUrl(originalUrl);
				}
			}
			return mediaEntity;
		}

		/// <summary>
		/// Returns an entity only for a logo whose CSS URL was rewritten, after updating the CSS to
		/// the new URL. A logo with an http URL, empty CSS URLs and a missing style node all give
		/// null.
		/// </summary>
		private PezMediaEntity ConvertPezLogoNodeToBeCompatible(XmlNode style)
		{
			if (style == null)
			{
				return null;
			}
			var originalLogoUrl= LogoCssHelper.GetLogoUrl(style.InnerText);


			if (!String.IsNullOrWhiteSpace(originalLogoUrl))
			{
				var logoUrl = GetPezObjectUrl(originalLogoUrl);
				var mediaLogoEntity = mediaManager.CreateMediaEntity(logoUrl).ToPezMediaEntity();

				if(mediaLogoEntity != null && logoUrl != originalLogoUrl)
				{
					style.InnerText = style.InnerText.Replace(originalLogoUrl, logoUrl);
					mediaLogoEntity.OriginalFileName = originalLogoUrl;

					return mediaLogoEntity;
				}
			}
			return null;
		}

		/// <summary>
		/// A reference not starting with http becomes an http URL on the local media host, with the
		/// hash of the whole reference as its path, followed by its extension. For example,
		/// images/a.png maps to the hash plus .png. Anything starting with http, https included,
		/// and null are returned unchanged.
		/// </summary>
		private string GetPezObjectUrl(string url)
		{ 
			if (url != null && !url.StartsWith("http"))
			{
				var extension = GetExtension(url);
				var hash = hashProvider.CalculateHash(url);
				return string.Format("http://{0}/{1}{2}", "local.media.example", hash, extension);
			}
			return url;
		}

		/// <summary>
		/// Returns everything from the last dot, for example dir/a.png gives .png; no dot, or a dot
		/// only at index 0, gives an empty string.
		/// </summary>
		private string GetExtension(string url)
		{
			var lastIndexOfSlash = url.LastIndexOf('.');
			if (lastIndexOfSlash > 0 && lastIndexOfSlash < url.Length)
			{
				return url.Substring(lastIndexOfSlash);
			}
			return "";
		}
	}
}
