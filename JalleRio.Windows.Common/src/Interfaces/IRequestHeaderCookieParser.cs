/*
 * MEF-exported contract that parses a raw Cookie header string into a sequence of System.Net
 * Cookie objects.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Net;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
    public interface IRequestHeaderCookieParser
    {
        IEnumerable<Cookie> Parse(string cookieHeader);
    }
}
