/*
 * An exception type that carries only a message and adds no other data to Exception.
 */
using System;

namespace JalleRio.Windows.Desktop.Cef.Models.Binding
{
    public class CefV8HandlerExecutionException: Exception
    {
        public CefV8HandlerExecutionException(string message) : base(message) { }
    }
}
