using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gsk;

/// <summary>
/// Maps the DllImport name "Gsk" to the GTK library, which holds GSK. The assembly's folder is
/// searched first.
/// </summary>
internal static class Module
{
    [ModuleInitializer]
    internal static void Initialize()
    {
        NativeLibrary.SetDllImportResolver(typeof(Module).Assembly, Resolve);
    }

    private static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
    {
        if (libraryName != "Gsk")
            return IntPtr.Zero;
        var name = OperatingSystem.IsWindows() ? "libgtk-4-1.dll" : OperatingSystem.IsMacOS() ? "libgtk-4.1.dylib" : "libgtk-4.so.1";
        return NativeLibrary.Load(name, assembly, DllImportSearchPath.AssemblyDirectory);
    }
}
