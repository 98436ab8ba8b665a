/*
 * Downloads templates together with their JSON.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Services.Interfaces
{
	public interface ITemplateService
	{
		Task<IEnumerable<TemplateWithJson>> DownloadTemplatesJson();
	}
}
