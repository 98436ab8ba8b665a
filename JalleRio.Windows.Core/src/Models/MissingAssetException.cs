/*
 * Exception type with only a parameterless constructor, so it carries the base default message and
 * no inner exception.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    public class MissingAssetException : Exception
    {
        public MissingAssetException()
        {
            
        }
    }
}
