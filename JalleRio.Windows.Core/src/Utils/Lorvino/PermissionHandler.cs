/*
 * Answers whether a feature may be used on a descriptor by looking up a predicate for that feature
 * over the descriptor's permission flags. The table is built once in the constructor through a
 * virtual method, so a subclass can replace or extend it.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
	public class PermissionHandler : IPermissionHandler
	{
		readonly Func<LorvinoDescriptor, bool> deletePermissionChecker = lorvinoDescriptor => lorvinoDescriptor.CanDelete;
		readonly Func<LorvinoDescriptor, bool> renamePermissionChecker = lorvinoDescriptor => lorvinoDescriptor.CanEdit;
		readonly Func<LorvinoDescriptor, bool> makeACopyPermissionChecker = lorvinoDescriptor => lorvinoDescriptor.CanEdit || lorvinoDescriptor.Copyright;
		readonly Func<LorvinoDescriptor, bool> exportPezPermissionChecker = lorvinoDescriptor => lorvinoDescriptor.CanEdit;
		readonly Dictionary<LorvinoFeatureName, Func<LorvinoDescriptor, bool>> permissionDictionary;

		public PermissionHandler()
		{
			permissionDictionary = CreatePermissionCheckerDictionary();
		}

		protected virtual Dictionary<LorvinoFeatureName, Func<LorvinoDescriptor, bool>> CreatePermissionCheckerDictionary()
		{
			return new Dictionary<LorvinoFeatureName, Func<LorvinoDescriptor, bool>>
			{
				{LorvinoFeatureName.Delete, deletePermissionChecker},
				{LorvinoFeatureName.Rename, renamePermissionChecker},
				{LorvinoFeatureName.MakeACopy, makeACopyPermissionChecker},
				{LorvinoFeatureName.PezExport, exportPezPermissionChecker},
			};
		}

		public bool HasPermission(LorvinoFeatureName featureName, LorvinoDescriptor lorvinoDescriptor)
		{
			Func<LorvinoDescriptor, bool> checker;
			// A feature with no entry returns false without calling any checker.
			return permissionDictionary.TryGetValue(featureName, out checker) && checker(lorvinoDescriptor);
		}
	}
}
