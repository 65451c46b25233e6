using System;

namespace Gsk;

///<summary>A render node applying a component transfer in unpremultiplied, sRGB-encoded RGB.</summary>
public class ComponentTransferNode : RenderNode
{
    /// <summary>
    /// Wraps the raw pointer directly; no reference bookkeeping happens here.
    /// </summary>
    public ComponentTransferNode(IntPtr handle) : base(handle) { }

    ///<summary>Retrieves the child node of a component transfer node.</summary>
    [Version("4.20")]
    public RenderNode GetChild()
    {
        var ptr = Gsk.Internal.ComponentTransferNode.GetChild(Handle);
        // Each call builds a new RenderNode wrapper around the child pointer.
        return new RenderNode(ptr);
    }

    ///<summary>Retrieves the component transfer for the given color channel.</summary>
    ///<param name="component">a color component</param>
    [Version("4.20")]
    public ComponentTransfer GetTransfer(Gdk.ColorChannel component)
    {
        var ptr = Gsk.Internal.ComponentTransferNode.GetTransfer(Handle, component);
        // OwnedCopy gives the result its own handle, so disposing the returned transfer leaves the
        // node's transfer alone.
        return new ComponentTransfer(ptr.OwnedCopy());
    }
}
