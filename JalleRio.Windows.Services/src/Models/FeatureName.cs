/*
 * Plain enum of four basic operation names: get, create, delete and rename.
 */
namespace JalleRio.Windows.Services.Models
{
    public enum FeatureName
    {
        Get,
        Create,
        Delete,
        Rename
    }
}
