/*
 * Kinds of asset a template can have.
 */
namespace JalleRio.Windows.Common.Models
{
	public enum TemplateAssetType
	{
		Xml,
		Thumbnail,
		PreviewXml,
		ThemeThumbnail,
		Media
	}
}
