/*
 * Extends the media store with style logo mappings for each culture. It reads them as a string
 * dictionary for a presentation and saves them from media entities, reporting success.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;

namespace NorbeTia.Interfaces
{
    public interface ICoreMediaStore : IMediaStore
    {
        IDictionary<string, string> GetStylesLogosMappings(CultureInfo stylesCulture, Lid lid);

        Task<bool> SaveStylesLogosMappings(IEnumerable<MediaEntity> mediaEntities, CultureInfo culture);
    }
}
