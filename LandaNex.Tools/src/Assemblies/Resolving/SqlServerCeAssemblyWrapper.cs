/*
 * Loads the SQL Server CE assembly from an architecture-specific subfolder of the given
 * application directory. The process's pointer size decides which subfolder is used.
 */
using System;
using System.IO;
using System.Reflection;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Assemblies.Resolving
{
    internal class SqlServerCeAssemblyWrapper
    {
        public static Assembly LoadAssembly(string applicationDirectory)
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving 32 or 64 here.
            int bitness = IntPtr.Size * 8;
            string architectureFolderPath;
            switch(bitness)
            {
            case 32:
                architectureFolderPath = Path.Combine(applicationDirectory, AssemblyFolder32Bit);
                break;
            case 64:
                architectureFolderPath = Path.Combine(applicationDirectory, AssemblyFolder64Bit);
                break;
            default:
                throw new PlatformNotSupportedException("Платформа с разрядностью " + bitness + " не поддерживается");
            }
            // Example in a 64-bit process: the loaded file is
            // <app>\sqlce\amd64\System.Data.SqlServerCe.dll.
            return Assembly.LoadFrom(Path.Combine(architectureFolderPath, AssemblyName + ".dll"));
        }

        internal const string AssemblyName = "System.Data.SqlServerCe";
        internal const string AssemblyFolder32Bit = @"sqlce\x86";
        internal const string AssemblyFolder64Bit = @"sqlce\amd64";
    }
}
