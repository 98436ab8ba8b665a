/*
 * MEF-exported contract that supplies the name of the storage root folder.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces
{
	[InheritedExport]
	public interface IStorageIdentifierProvider
	{
		string RootFolderName { get; }
	}
}
