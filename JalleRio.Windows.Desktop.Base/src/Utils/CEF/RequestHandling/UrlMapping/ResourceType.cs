/*
 * Kinds of resource path: a relative file path, implicitly 0, or an embedded resource, implicitly
 * 1.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public enum ResourceType
    {
        RelativeFilePath,
        
        EmbeddedResource,
    }
}
