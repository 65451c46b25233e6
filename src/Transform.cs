namespace Gsk;

///<summary>A transform, as `Functions.TransformParse` gives it; an invalid handle is the identity.</summary>
public sealed class Transform
{
    /// <summary>
    /// Owned handle: disposing it releases the native transform.
    /// </summary>
    public Gsk.Internal.TransformOwnedHandle Handle
    {
        get;
    }

    public Transform(Gsk.Internal.TransformOwnedHandle handle)
    {
        this.Handle = handle;
    }
}
