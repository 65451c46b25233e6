namespace Gsk;

///<summary>The abstract base of the renderers: a `GskRenderer` is a GObject.</summary>
public abstract class Renderer : GObject.Object
{
    /// <summary>
    /// Wraps the handle as the subclasses give it; they do the reference bookkeeping.
    /// </summary>
    protected Renderer(GObject.Internal.ObjectHandle handle) : base(handle) { }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected Renderer(GObject.CreationData data) : base(data) { }
}
