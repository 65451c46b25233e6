namespace Gsk;

///<summary>A color stop in a gradient node: an offset and a color.</summary>
public sealed class ColorStop
{
    /// <summary>
    /// Owned handle over a copy of the stop; the fields are read through ColorStopData.
    /// </summary>
    public Gsk.Internal.ColorStopOwnedHandle Handle
    {
        get;
    }

    public ColorStop(Gsk.Internal.ColorStopOwnedHandle handle)
    {
        this.Handle = handle;
    }
}
