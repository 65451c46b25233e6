/*
 * These tests check the Gsk.Functions helpers against the native GTK library. They cover the
 * GValue helpers for render nodes, with reference counts read straight from object memory. They
 * also cover the serialization error quark, the parsing of paths and transforms, and stroke
 * equality. Nodes, strokes and counts come from the Native helpers, and each test frees or unrefs
 * by hand what it makes.
 */
using System;
using Xunit;

namespace Gsk.Tests;

public class FunctionsTests
{
    [Fact]
    public void ValueHelpersSetGetDupAndTakeNodes()
    {
        // The GValue is initialised with the render node GType, so it can hold a node.
        var type = new GObject.Type(Native.RenderNodeGetType());
        var node = Native.ColorNode(1, 0, 0);

        using (var value = new GObject.Value(type))
        {
            // A freshly initialised value holds no node, so both get and dup give null.
            Assert.Null(Functions.ValueGetRenderNode(value));
            Assert.Null(Functions.ValueDupRenderNode(value));
            Functions.ValueSetRenderNode(value, new RenderNode(node));
            Assert.Equal(node, Functions.ValueGetRenderNode(value)!.Handle);
            // Set takes its own reference and get adds none, so the count is 1 from ColorNode.New
            // plus 1 from the value, which makes 2.
            Assert.Equal(2, Native.RefCount(node));
            Assert.Equal(node, Functions.ValueDupRenderNode(value)!.Handle);
            // Dup adds one more reference, giving 3, and the Unref that follows drops exactly that
            // one.
            Assert.Equal(3, Native.RefCount(node));
            GObject.Internal.Object.Unref(node);
        }
        // Disposing the value unsets it, which drops its reference and leaves the node's first
        // reference.
        Assert.Equal(1, Native.RefCount(node));

        using (var value = new GObject.Value(type))
        {
            Functions.ValueTakeRenderNode(value, new RenderNode(node));
            Assert.Equal(node, Functions.ValueGetRenderNode(value)!.Handle);
        }
        // The value dropped the reference it was handed; the caller's own is left.
        Assert.Equal(1, Native.RefCount(node));
        // The colour is read again at the end, showing the node still holds its red after both
        // values are gone.
        Assert.Equal(Native.Rgba(1, 0, 0), Native.Read<Gdk.Internal.RGBAData>(Gsk.Internal.ColorNode.GetColor(node)));
    }

    [Fact]
    public void SerializationErrorQuarkIsStableAndNonZero()
    {
        var quark = Functions.SerializationErrorQuark();

        Assert.NotEqual(0u, quark.Value);
        // Asking twice must give the same non-zero value.
        Assert.Equal(quark, Functions.SerializationErrorQuark());
    }

    [Fact]
    public void PathParseTakesSvgPathDataAndAFillNodeKeepsThePath()
    {
        var path = Functions.PathParse("M 0 0 L 10 0 L 10 10 Z");

        Assert.NotNull(path);
        // Each of these fails the path grammar: a move with only one coordinate, text with no
        // command letter, and bare numbers after a close.
        Assert.Null(Functions.PathParse("M 0"));
        Assert.Null(Functions.PathParse("hello"));
        Assert.Null(Functions.PathParse("M 0 0 Z 5 5"));
        var fill = Gsk.Internal.FillNode.New(Native.ColorNode(1, 0, 0), path.Handle, FillRule.Winding);
        // The fill node hands back the very path pointer it was given, not a different one.
        Assert.Equal(path.Handle.DangerousGetHandle(), Gsk.Internal.FillNode.GetPath(fill).DangerousGetHandle());
    }

    [Fact]
    public void TransformParseReadsTheFunctionList()
    {
        Assert.True(Functions.TransformParse("translate(10, 20) rotate(45) scale(2, 3)", out var transform));
        Assert.False(transform!.Handle.IsInvalid);

        // "none" parses successfully, but it gives the identity, which appears as an invalid
        // handle.
        Assert.True(Functions.TransformParse("none", out var identity));
        Assert.True(identity!.Handle.IsInvalid);

        // These are rejected for an unknown function name, an extra argument to rotate, and
        // trailing text after a valid list.
        Assert.False(Functions.TransformParse("spin(45)", out _));
        Assert.False(Functions.TransformParse("rotate(45, 10)", out _));
        Assert.False(Functions.TransformParse("rotate(45) x", out _));
    }

    [Fact]
    public void StrokeEqualComparesLineWidths()
    {
        // The strokes are made by direct native calls, so the loop at the end frees each of them.
        IntPtr thin = Native.StrokeNew(1), alsoThin = Native.StrokeNew(1), thick = Native.StrokeNew(2);

        Assert.True(Functions.StrokeEqual(thin, alsoThin));
        Assert.False(Functions.StrokeEqual(thin, thick));
        foreach (var stroke in new[] { thin, alsoThin, thick })
            Native.StrokeFree(stroke);
    }
}
