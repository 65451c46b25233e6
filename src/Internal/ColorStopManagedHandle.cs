/*
 * Copies a ColorStopData, or its default value when none is given, into a newly allocated
 * unmanaged block and wraps that block in a handle that frees it on release.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Gsk.Internal
{
public class ColorStopManagedHandle : ColorStopHandle
{
    public static ColorStopHandle Create (ColorStopData? data = null)
    {
        var ptr = Marshal.AllocHGlobal (Marshal.SizeOf <ColorStopData> ());
        
        if (data.HasValue) {
            // false because the block is freshly allocated, so there are no previous contents to
            // free.
            Marshal.StructureToPtr (data.Value, ptr, false);
        } else {
            Marshal.StructureToPtr (default(ColorStopData), ptr, false);
        }
        return new ColorStopManagedHandle (ptr);
    }

    private ColorStopManagedHandle (IntPtr handle) : base (true)
    {
        SetHandle (handle);
    }
    
    protected override bool ReleaseHandle ()
    {
        Marshal.FreeHGlobal (handle);
        return true;
    }
}
}
