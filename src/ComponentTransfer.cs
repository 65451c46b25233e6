using System;
using System.Runtime.InteropServices;

namespace Gsk;

///<summary>Represents the fixed profiles of a component transfer.</summary>
public sealed class ComponentTransfer : GLib.BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<ComponentTransfer>, IDisposable
{
    /// <summary>
    /// Owned handle: disposing it releases the native transfer this wrapper was given.
    /// </summary>
    public Gsk.Internal.ComponentTransferOwnedHandle Handle
    {
        get;
    }

    /// <summary>
    /// Each wrapper registers memory pressure for its own handle, including those made by Copy and
    /// the factory methods.
    /// </summary>
    public ComponentTransfer(Gsk.Internal.ComponentTransferOwnedHandle handle)
    {
        this.Handle = handle;
        Handle.SetMemoryPressure();
    }

    /// <summary>
    /// ownsHandle picks the handle kind: an owned pointer is adopted directly, an unowned one goes
    /// through FromUnowned.
    /// </summary>
    static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
    {
        return new ComponentTransfer(ownsHandle ? new Gsk.Internal.ComponentTransferOwnedHandle(handle) : Gsk.Internal.ComponentTransferOwnedHandle.FromUnowned(handle));
    }

    ///<summary>Creates a transfer that is backed by a discrete function.</summary>
    ///<param name="values">array of values, must not be empty</param>
    [Version("4.20")]
    public static ComponentTransfer NewDiscrete(Span<float> values)
    {
        // A span length is a non-negative int, so the uint cast never wraps. An empty span gives 0
        // here, which the summary rules out.
        var valuesLen = (uint) values.Length;
        // The native side reads values.Length floats straight from the caller's memory through a
        // reference to the first element. For an empty span that reference must not be read.
        var ptr = Gsk.Internal.ComponentTransfer.NewDiscrete(valuesLen, ref MemoryMarshal.GetReference(values));
        return new ComponentTransfer(ptr);
    }

    ///<summary>Creates a transfer that is backed by a gamma function.</summary>
    ///<remarks>
    ///<para>
    /// The transfer function looks as follows:
    ///```
    /// f(C) = amplitude * C ^ exponent + offset
    ///```
    ///</para>
    ///</remarks>
    ///<param name="amp">An amplitude</param>
    ///<param name="exp">An exponent</param>
    ///<param name="ofs">An offset</param>
    [Version("4.20")]
    public static ComponentTransfer NewGamma(float amp, float exp, float ofs)
    {
        // Example: amp 2, exp 2, ofs 0.1 maps C = 0.5 to 2 * 0.25 + 0.1 = 0.6.
        var ptr = Gsk.Internal.ComponentTransfer.NewGamma(amp, exp, ofs);
        return new ComponentTransfer(ptr);
    }

    ///<summary>Creates a transfer that is backed by an identity function.</summary>
    [Version("4.20")]
    public static ComponentTransfer NewIdentity()
    {
        var ptr = Gsk.Internal.ComponentTransfer.NewIdentity();
        return new ComponentTransfer(ptr);
    }

    ///<summary>Creates a transfer that is backed by a levels function.</summary>
    ///<remarks>
    ///<para>
    /// This transform function is the equivalent of the common
    /// posterize filter, and produces n different values.
    ///</para>
    ///</remarks>
    ///<param name="n">Number of levels</param>
    [Version("4.20")]
    public static ComponentTransfer NewLevels(float n)
    {
        var ptr = Gsk.Internal.ComponentTransfer.NewLevels(n);
        return new ComponentTransfer(ptr);
    }

    ///<summary>Creates a transfer that is backed by a linear function.</summary>
    ///<remarks>
    ///<para>
    /// The transfer function looks as follows:
    ///```
    /// f(C) = m * C + b
    ///```
    ///</para>
    ///</remarks>
    ///<param name="m">The magnitude</param>
    ///<param name="b">The bias</param>
    [Version("4.20")]
    public static ComponentTransfer NewLinear(float m, float b)
    {
        // Example: m 0.5, b 0.25 maps C = 0.5 to 0.5 * 0.5 + 0.25 = 0.5.
        var ptr = Gsk.Internal.ComponentTransfer.NewLinear(m, b);
        return new ComponentTransfer(ptr);
    }

    ///<summary>Creates a transfer that is backed by a table function.</summary>
    ///<param name="values">array of values, must not be empty</param>
    [Version("4.20")]
    public static ComponentTransfer NewTable(Span<float> values)
    {
        var valuesLen = (uint) values.Length;
        var ptr = Gsk.Internal.ComponentTransfer.NewTable(valuesLen, ref MemoryMarshal.GetReference(values));
        return new ComponentTransfer(ptr);
    }

    ///<summary>Gets the type information for the <c>ComponentTransfer</c> class</summary>
    public static GObject.Type GetGType() => (GObject.Type) Gsk.Internal.ComponentTransfer.GetGType();

    ///<summary>Compares two component transfers for equality.</summary>
    ///<remarks>
    ///<para>
    /// Two component transfers are equal if they use the same profile,
    /// and the profile parameters (if any) are equal.
    ///</para>
    ///<para>
    /// Two tables with different number of values are never equal, even if
    /// shorter is a prefix of longer.
    ///</para>
    ///</remarks>
    [Version("4.20")]
    public static bool Equal(nint self, nint other)
    {
        // Takes raw pointers, not wrappers, so the caller must keep both transfers alive for the
        // call.
        return Gsk.Internal.ComponentTransfer.Equal(self, other);
    }

    ///<summary>Creates a copy of a component transfer</summary>
    [Version("4.20")]
    public ComponentTransfer Copy()
    {
        // The copy gets its own owned wrapper, so it is disposed independently of this instance.
        var ptr = Gsk.Internal.ComponentTransfer.Copy(Handle);
        return new ComponentTransfer(ptr);
    }

    ///<summary>Frees the allocated resources of a component transfer.</summary>
    [Version("4.20")]
    public void Free()
    {
        Gsk.Internal.ComponentTransfer.Free(Handle);
        Handle.SetHandleAsInvalid();
    }

    nint GLib.BoxedRecord.GetHandle()
    {
        return Handle.DangerousGetHandle();
    }

    /// <summary>
    /// Compares the Handle objects, not the profile parameters. For content equality use Equal on
    /// the two pointers.
    /// </summary>
    public bool Equals(ComponentTransfer? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return Handle.Equals(other.Handle);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(this, obj)) return true;
        return obj is ComponentTransfer other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Hashes the same Handle that Equals compares, keeping the two consistent.
        return Handle.GetHashCode();
    }

    public void Dispose()
    {
        Handle.Dispose();
    }
}
