/*
 * Declares the parsing of app cast text, checked against the installed version, into an AppCast.
 */
using System;
using NorbeTia.Models.Update;

namespace NorbeTia.Interfaces
{
    public interface IAppCastParser
    {
        AppCast Parse(string appCastContent, Version installedVersion);
    }
}
