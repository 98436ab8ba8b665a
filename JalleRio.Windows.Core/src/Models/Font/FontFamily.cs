/*
 * Uses a dictionary as a single family keyed by its name. Name and FontFaces read the first entry,
 * and both return null when the dictionary is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Windows.Core.Models.Font
{
    public class FontFamily : Dictionary<string, IList<FontFace>>
    {
        public FontFamily()
        {
        }

        public FontFamily(string name, IList<FontFace> fontFaces)
        {
            Add(name, fontFaces);
        }

        public string Name => Keys.FirstOrDefault();

        public IList<FontFace> FontFaces => Values.FirstOrDefault();
    }
}
