/*
 * Reads and writes a per-culture JSON file named "mappings", kept in the styles folder that
 * cachedResourceLocator gives for a culture. SaveStylesLogosMappings serializes media entities to
 * that file. GetStylesLogosMappings reads it back and maps each entity's UnifiedUrl to the full
 * path of its file in the same folder. Both methods build the file path the same way, so a get
 * with a given culture reads what a save with that culture wrote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils
{
    public class CoreMediaStore : MediaStore, ICoreMediaStore
    {
        private const string LorvinoMediaMappingFileName = "mappings";

        private readonly ISerializationHelper serializationHelper;

        public CoreMediaStore(IFileManager fileManager,
            ISerializationHelper serializationHelper,
            ICachedResourceLocator cachedResourceLocator, 
            IUserStoragePathProvider userStoragePathProvider)
            : base(fileManager, cachedResourceLocator, userStoragePathProvider)
        {
            this.serializationHelper = serializationHelper;
        }

        public IDictionary<string, string> GetStylesLogosMappings(CultureInfo stylesCulture, Lid lid)
        {
            string stylesLogosPath = cachedResourceLocator.GetStylesFolderPath(stylesCulture);
            string mappingFilePath = Path.Combine(stylesLogosPath, LorvinoMediaMappingFileName);
            string mappingsJson = fileManager.ReadTextFile(mappingFilePath);
            // serialization of nulls is allowed
#pragma warning disable 618
            var mediaEntities = serializationHelper.Deserialize<List<MediaEntity>>(mappingsJson) ?? new List<MediaEntity>();
#pragma warning restore 618
            var logosMappings = new Dictionary<string, string>();

            foreach (var mediaEntity in mediaEntities)
            {
                // Null entries in the JSON array are skipped instead of causing a failure.
                if (mediaEntity == null)
                {
                    continue;
                }
                // When several entries share a UnifiedUrl, the first one wins and later ones are
                // ignored, rather than making Add throw.
                if (!logosMappings.ContainsKey(mediaEntity.UnifiedUrl))
                {
                    // For example, a styles folder F and a FileName of "a.png" give the value
                    // F\a.png.
                    logosMappings.Add(mediaEntity.UnifiedUrl, Path.Combine(stylesLogosPath, mediaEntity.FileName));
                }
            }

            return logosMappings;
        }

        public async Task<bool> SaveStylesLogosMappings(IEnumerable<MediaEntity> mediaEntities, CultureInfo culture)
        {
            // A null list or culture is rejected with ArgumentException before any path is built.
            if (mediaEntities == null || culture == null)
            {
                throw new ArgumentException();
            }

            var stylesLogosPath = cachedResourceLocator.GetStylesFolderPath(culture);
            string mappingFilePath = Path.Combine(stylesLogosPath, LorvinoMediaMappingFileName);
            var mappingsJson = serializationHelper.Serialize(mediaEntities);
            // The method returns whatever result the file manager reports for the write.
            bool result = await fileManager.WriteTextFileAsync(mappingFilePath, mappingsJson);
            return result;
        }
    }
}
