/*
 * Allocates an unmanaged block sized for one RoundedRectData, writes the supplied struct or a
 * default one into it, and returns it wrapped in a handle that frees the block with FreeHGlobal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

namespace Gsk.Internal
{
public class RoundedRectManagedHandle : RoundedRectHandle
{
    public static RoundedRectHandle Create (RoundedRectData? data = null)
    {
        var ptr = Marshal.AllocHGlobal (Marshal.SizeOf <RoundedRectData> ());
        
        if (data.HasValue) {
            Marshal.StructureToPtr (data.Value, ptr, false);
        } else {
            // A null argument still yields an initialized block, written from the struct's default
            // value.
            Marshal.StructureToPtr (default(RoundedRectData), ptr, false);
        }
        return new RoundedRectManagedHandle (ptr);
    }

    private RoundedRectManagedHandle (IntPtr handle) : base (true)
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
