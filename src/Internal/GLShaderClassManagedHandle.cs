/*
 * Creates unmanaged storage for one GLShaderClassData: Create allocates and fills the block, the
 * private constructor passes its address to the base handle, and ReleaseHandle frees it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

namespace Gsk.Internal
{
public class GLShaderClassManagedHandle : GLShaderClassHandle
{
    public static GLShaderClassHandle Create (GLShaderClassData? data = null)
    {
        var ptr = Marshal.AllocHGlobal (Marshal.SizeOf <GLShaderClassData> ());
        
        if (data.HasValue) {
            Marshal.StructureToPtr (data.Value, ptr, false);
        } else {
            Marshal.StructureToPtr (default(GLShaderClassData), ptr, false);
        }
        return new GLShaderClassManagedHandle (ptr);
    }

    /// <summary>
    /// true tells the base that this handle owns the block, so ReleaseHandle runs to free it.
    /// </summary>
    private GLShaderClassManagedHandle (IntPtr handle) : base (true)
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
