/*
 * Single settable flag; ILorvinoCardViewModel extends this interface.
 */
namespace JalleRio.Windows.Core.Interfaces
{
    public interface IRenamable
    {
        bool IsRenamedCloseByPressingEnter { get; set; }
    }
}
