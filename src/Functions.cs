using System;

namespace Gsk;

/// <summary>
/// Static entry points for the namespace-level native functions; most take or return raw pointers.
/// </summary>
public static class Functions
{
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
    public static bool ComponentTransferEqual(nint self, nint other)
    {
        // Raw pointers are passed straight through; both must stay valid for the call.
        return Gsk.Internal.Functions.ComponentTransferEqual(self, other);
    }

    ///<summary>Parses a path from the given string.</summary>
    ///<remarks>
    ///<para>
    /// The string can either be in svg path syntax or in the
    /// format produced by `gsk_path_print()`.
    ///</para>
    ///<para>
    /// To create multiple paths from a single string, use a
    /// `GskPathBuilder`.
    ///</para>
    ///</remarks>
    ///<param name="string">the path as a string</param>
    [Version("4.14")]
    public static Path? PathParse(string @string)
    {
        // The UTF-8 copy lives until the method returns, covering the native call.
        using var @stringPtr = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@string);
        var ptr = Gsk.Internal.Functions.PathParse(@stringPtr);
        // A parse failure comes back as an invalid handle and is reported as null, not as an
        // exception.
        if (ptr.IsInvalid)
        {
            return null;
        }
        return new Path(ptr);
    }

    ///<summary>The error domain for serializing and deserializing `GskRenderNodes`.</summary>
    ///<remarks>
    ///<para>
    /// Specifically, the errors returned by [func@Gsk.RenderNode.deserialize]
    /// have this domain.
    ///</para>
    ///</remarks>
    public static GLib.Quark SerializationErrorQuark()
    {
        return (GLib.Quark) Gsk.Internal.Functions.SerializationErrorQuark();
    }

    ///<summary>Checks if two [struct@Gsk.Stroke] values are identical.</summary>
    ///<param name="stroke1">A `GskStroke`</param>
    ///<param name="stroke2">A `GskStroke`</param>
    [Version("4.14")]
    public static bool StrokeEqual(nint stroke1, nint stroke2)
    {
        // Raw pointers to two strokes; both must stay valid for the call.
        return Gsk.Internal.Functions.StrokeEqual(stroke1, stroke2);
    }

    ///<summary>Parses the given string into a transform.</summary>
    ///<remarks>
    ///<para>
    /// The string must be of the form produced by
    /// [method@Gsk.Transform.to_string].
    ///</para>
    ///</remarks>
    ///<param name="string">The string to parse</param>
    ///<param name="outTransform">Return location for the transformation.</param>
    public static bool TransformParse(string @string, out Transform? outTransform)
    {
        // The UTF-8 string is disposed when the method returns, after the native call.
        using var @stringPtr = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@string);
        var result = Gsk.Internal.Functions.TransformParse(@stringPtr, out var outTransformPtr);
        // outTransform is assigned whether or not parsing succeeded, so check the returned bool
        // before using it.
        outTransform = new Transform(outTransformPtr);
        return result;
    }

    ///<summary>Get the [class@Gsk.RenderNode] that is inside `value`.</summary>
    [Version("4.6")]
    public static RenderNode? ValueDupRenderNode(GObject.Value value)
    {
        var ptr = Gsk.Internal.Functions.ValueDupRenderNode(value.Handle);
        // A zero pointer means the value holds no node, reported as null.
        if (ptr != IntPtr.Zero)
        {
            return new RenderNode(ptr);
        }
        return null;
    }

    ///<summary>Get the [class@Gsk.RenderNode] that is inside `value`.</summary>
    [Version("4.6")]
    public static RenderNode? ValueGetRenderNode(GObject.Value value)
    {
        var ptr = Gsk.Internal.Functions.ValueGetRenderNode(value.Handle);
        // Same null rule as ValueDupRenderNode: zero means no node in the value.
        if (ptr != IntPtr.Zero)
        {
            return new RenderNode(ptr);
        }
        return null;
    }

    ///<summary>Sets `value` to reference `node`.</summary>
    ///<param name="node">a render node</param>
    [Version("4.6")]
    public static void ValueSetRenderNode(GObject.Value value, RenderNode node)
    {
        // No extra reference is taken here; per the summary, the value references the node itself.
        Gsk.Internal.Functions.ValueSetRenderNode(value.Handle, node.Handle);
    }

    ///<summary>Sets `value` to reference `node`.</summary>
    ///<remarks>
    ///<para>
    /// In contrast to [func@Gsk.Value.set_render_node], the passed node is taken from the
    /// caller and the value takes ownership of it.
    ///</para>
    ///</remarks>
    ///<param name="node">a render node</param>
    [Version("4.6")]
    public static void ValueTakeRenderNode(GObject.Value value, RenderNode? node)
    {
        // A null node is passed on as IntPtr.Zero.
        var nodeHandle = node?.Handle;
        if (nodeHandle != null)
        {
            // The native take consumes one reference. Adding one first hands that reference to the
            // value while the managed node keeps its own.
            GObject.Internal.Object.Ref(nodeHandle.Value);
        }
        Gsk.Internal.Functions.ValueTakeRenderNode(value.Handle, nodeHandle ?? IntPtr.Zero);
    }
}
