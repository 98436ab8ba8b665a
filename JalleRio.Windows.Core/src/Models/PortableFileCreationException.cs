/*
 * Exception tagged with a result kind, with an optional inner exception. The info string becomes
 * both the base Message and Info. With null info, Info stays null while Message falls back to the
 * default text.
 */
using JalleRio.Windows.Core.Models.Enums;
using System;

namespace JalleRio.Windows.Core.Models
{
    public class PortableFileCreationException : Exception
    {
        public PortableCreationResultKind Kind { get; }

        public string Info { get; }

        public PortableFileCreationException(PortableCreationResultKind kind, string info = null, Exception innerException = null)
            : base(info, innerException)
        {
            Kind = kind;

            Info = info;
        }
    }
}
