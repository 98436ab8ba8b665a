/*
 * Detects disk-full IO exceptions from the Win32 error code carried in the exception's HRESULT.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace JalleRio.Windows.Common.Utils
{
    public static class IOExceptionExtensions
    {
        private const int ErrorHandleDiskFull = 0x27; //hex
        private const int ErrorDiskFull = 0x70; //hex    

        public static bool IsNoAvailableSpace(this IOException exception)
        {
            try
            {
                // The low 16 bits of a Win32-derived HRESULT hold the Win32 error code, which is
                // compared with the handle-disk-full and disk-full codes. Any failure to get the
                // HRESULT counts as not disk-full.
                var errorCode = Marshal.GetHRForException(exception) & 0xFFFF;
                return (errorCode == ErrorHandleDiskFull || errorCode == ErrorDiskFull);
            }
            catch
            {
                return false;
            }
        }
    }
}
