/*
 * Holds one ParseLocationData in unmanaged memory owned by a handle; the constructor is private,
 * so Create is the only way to build one, and the block lives until the handle releases it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Gsk.Internal
{
public class ParseLocationManagedHandle : ParseLocationHandle
{
    public static ParseLocationHandle Create (ParseLocationData? data = null)
    {
        // Marshal.SizeOf gives the struct's unmanaged size, which StructureToPtr then fills.
        var ptr = Marshal.AllocHGlobal (Marshal.SizeOf <ParseLocationData> ());
        
        if (data.HasValue) {
            Marshal.StructureToPtr (data.Value, ptr, false);
        } else {
            Marshal.StructureToPtr (default(ParseLocationData), ptr, false);
        }
        return new ParseLocationManagedHandle (ptr);
    }

    private ParseLocationManagedHandle (IntPtr handle) : base (true)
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
