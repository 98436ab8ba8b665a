/*
 * Where a new lorvino is created: synced, local, or in a folder.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoCreationPlacement
    {
        Synced,
        
        Local,
        
        Folder,
    }
}
