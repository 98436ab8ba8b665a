/*
 * Arguments for a whole portable export: the target set, descriptor, chosen file path,
 * missing-content flag and progress callback. A null callback is replaced by a no-op, so
 * ProgressCallback can be invoked without a null check.
 */
using System;

using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models
{
    public class PortablesCreationArgs
    {
        public PortablesCreationArgs(PortableTargetType targets, LorvinoDescriptor lorvinoDescriptor, string selectedFilePath, bool ignoreMissingContents, Action<double> progressCallback)
        {
            Targets = targets;
            LorvinoDescriptor = lorvinoDescriptor;
            SelectedFilePath = selectedFilePath;
            IgnoreMissingContents = ignoreMissingContents;
            ProgressCallback = progressCallback ?? (p => { });
        }

        public PortableTargetType Targets { get; }

        public LorvinoDescriptor LorvinoDescriptor { get; }

        public string SelectedFilePath { get; }

        public bool IgnoreMissingContents { get; }

        public Action<double> ProgressCallback { get; }
    }
}
