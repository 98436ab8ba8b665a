/*
 * An exception for the AddFilesToArchiveFailed result kind that keeps the SevenZip exit code; the
 * message and inner exception are both optional and go to the base class.
 */
using System;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Models
{
    public class AddFilesToArchiveException : PortableFileCreationException
    {
        public int SevenZipExitCode { get; }

        public AddFilesToArchiveException(int sevenZipExitCode, string sevenZipErrorMessage = null, Exception innerException = null) : base(PortableCreationResultKind.AddFilesToArchiveFailed, sevenZipErrorMessage, innerException)
        {
            SevenZipExitCode = sevenZipExitCode;
        }
    }
}
