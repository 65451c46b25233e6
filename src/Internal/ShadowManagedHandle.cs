/*
 * Wraps a ShadowData copied into unmanaged memory in a handle; Create allocates and fills the
 * block, and ReleaseHandle frees it once the handle is released.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Gsk.Internal
{
public class ShadowManagedHandle : ShadowHandle
{
    public static ShadowHandle Create (ShadowData? data = null)
    {
        var ptr = Marshal.AllocHGlobal (Marshal.SizeOf <ShadowData> ());
        
        if (data.HasValue) {
            Marshal.StructureToPtr (data.Value, ptr, false);
        } else {
            Marshal.StructureToPtr (default(ShadowData), ptr, false);
        }
        return new ShadowManagedHandle (ptr);
    }

    private ShadowManagedHandle (IntPtr handle) : base (true)
    {
        SetHandle (handle);
    }
    
    protected override bool ReleaseHandle ()
    {
        // Returning true reports that the release succeeded.
        Marshal.FreeHGlobal (handle);
        return true;
    }
}
}
