/*
 * Enum of seven folder-related operation names, declared without explicit numeric values.
 */
namespace JalleRio.Windows.Services.Models
{
    public enum FolderFeatureName
    {
        DeleteFolder,
        RenameFolder,
        CreateFolder,
        FolderList,
        PrezisInFolder,
        AddLorvinoToFolder,
        RemoveLorvinoFromFolder
    }
}
