/*
 * An exception type that adds no members beyond those of the base Exception.
 */
using System;

namespace JalleRio.Windows.PdomIntegration
{
    public class PdomConversionException : Exception
    {

    }
}
