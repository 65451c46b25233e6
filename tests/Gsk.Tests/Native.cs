using System;
using System.Runtime.InteropServices;
using Gsk.Internal;

namespace Gsk.Tests;

/// <summary>Values that the tests write to native memory and read back.</summary>
internal static class Native
{
    public static ColorStopData Stop(float offset, float red, float green, float blue)
        => new() { Offset = offset, Color = new Gdk.Internal.RGBAData { Red = red, Green = green, Blue = blue, Alpha = 1 } };

    /// <summary>Lays the stops out one after another, as a native array of GskColorStop.</summary>
    public static IntPtr Stops(ColorStopData[] stops)
    {
        var size = Marshal.SizeOf<ColorStopData>();
        var ptr = Marshal.AllocHGlobal(size * stops.Length);
        for (var i = 0; i < stops.Length; i++)
            Marshal.StructureToPtr(stops[i], ptr + i * size, false);
        return ptr;
    }

    public static T Read<T>(SafeHandle handle) => Marshal.PtrToStructure<T>(handle.DangerousGetHandle());
}
