/*
 * Exception with a fixed message for when no connection is available.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models
{
    public class UnavailableConnectionException: Exception
    {
        public override string Message => $"Connection is unavailable!";
    }
}
