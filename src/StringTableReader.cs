/*
 * Reads strings from the string-table resources of OEM.dll, loading the library on the first
 * lookup and keeping the handle for later calls. If the library cannot be loaded, every lookup
 * returns an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Scada.WebEngine.DeploymentTool.Applications
{
    internal class StringTableReader
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        [DllImport("User32.dll")]
        private static extern int LoadString(IntPtr hInstance, int uID, StringBuilder lpBuffer, int nBufferMax);

        private IntPtr _hLibraryIntPtr;

        public string GetProductName()
        {
            const int strIdpName = 914;
            return GetString(strIdpName);
        }

        private string GetString(int stringId)
        {
            // The handle is never freed; a failed load leaves it at zero, so the load is tried
            // again on every call.
            if (_hLibraryIntPtr == IntPtr.Zero)
            {
                _hLibraryIntPtr = LoadLibraryEx("OEM.dll", IntPtr.Zero, 0x00000002);
            }

            // LoadString writes at most 2048 characters including the terminator, so longer
            // entries are cut off.
            var buffer = new StringBuilder(2048);
            if (_hLibraryIntPtr != IntPtr.Zero)
            {
                LoadString(_hLibraryIntPtr, stringId, buffer, 2048);
            }
            return buffer.ToString();
        }

    }
}
