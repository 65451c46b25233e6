using System;

namespace Gsk;

///<summary>The base of the render nodes.</summary>
public class RenderNode
{
    /// <summary>
    /// The bare node pointer; no reference is taken or dropped for it.
    /// </summary>
    public IntPtr Handle
    {
        get;
    }

    public RenderNode(IntPtr handle)
    {
        this.Handle = handle;
    }
}
