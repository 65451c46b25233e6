namespace Gsk;

///<summary>A path of lines and curves, as `Functions.PathParse` gives it.</summary>
public sealed class Path
{
    /// <summary>
    /// Owned handle: disposing it releases the native path.
    /// </summary>
    public Gsk.Internal.PathOwnedHandle Handle
    {
        get;
    }

    public Path(Gsk.Internal.PathOwnedHandle handle)
    {
        this.Handle = handle;
    }
}
