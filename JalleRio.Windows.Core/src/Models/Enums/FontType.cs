/*
 * Kind of font: a normal font or a Flash UI font.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum FontType
    {
        NormalFont,
        FlashUIFont,
    }
}
