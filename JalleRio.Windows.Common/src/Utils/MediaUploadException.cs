/*
 * Parameterless Exception subtype with no message or inner exception of its own.
 */
using System;

namespace JalleRio.Windows.Common.Utils
{
    public class MediaUploadException : Exception
    {
        public MediaUploadException()
        {
        }
    }
}
