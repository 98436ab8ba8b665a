/*
 * Fade transition of a lorvino card: none, fading out, or fading in.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoCardTransitionState
    {
        None,

        FadeOut,

        FadeIn,
    }
}
