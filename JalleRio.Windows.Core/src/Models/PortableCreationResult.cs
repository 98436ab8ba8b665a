/*
 * Outcome of a portable creation run: a result kind, the produced file paths and an optional
 * exception. A null path list becomes an empty list, and FilePaths has no setter, so it is never
 * null after construction.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Models
{
    public class PortableCreationResult
    {
        public PortableCreationResultKind Kind { get; set; }

        public IEnumerable<string> FilePaths { get; }

        public Exception Exception { get; set; }

        public PortableCreationResult(IEnumerable<string> filePaths, PortableCreationResultKind kind, Exception ex = null)
        {
            Kind = kind;
            FilePaths = filePaths ?? new List<string>();
            Exception = ex;
        }
    }
}
