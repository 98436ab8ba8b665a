/*
 * Per-target arguments for creating one portable file. The public constructor copies the
 * descriptor and the missing-content flag from a PortablesCreationArgs. It adds the current
 * target, destination path, cancellation token, progress observer and export id. Properties are
 * virtual and get-only, and the protected constructor leaves them unset, so a subclass can
 * override them instead of relying on copied values.
 */
using System;
using System.Threading;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models
{
    public class PortableCreationArgs
    {
        public PortableCreationArgs(PortablesCreationArgs args, PortableTargetType currentPortableTargetType, string destionationFilePath, CancellationToken cancellationToken, IObserver<double> progressObserver, Guid exportId)
        {
            LorvinoDescriptor = args.LorvinoDescriptor;
            IgnoreMissingContents = args.IgnoreMissingContents;
            CurrentPortableTargetType = currentPortableTargetType;
            DestionationFilePath = destionationFilePath;
            CancellationToken = cancellationToken;
            ProgressObserver = progressObserver;
            ExportId = exportId;
        }

        protected PortableCreationArgs()
        {        
        }

        public virtual LorvinoDescriptor LorvinoDescriptor { get; }

        public virtual bool IgnoreMissingContents { get; }

        public virtual PortableTargetType CurrentPortableTargetType { get; }

        public virtual string DestionationFilePath { get; }

        public virtual CancellationToken CancellationToken { get; }

        public virtual IObserver<double> ProgressObserver { get; }

        public virtual Guid ExportId { get; }
    }
}
