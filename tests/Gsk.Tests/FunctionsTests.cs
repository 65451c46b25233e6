using System;
using Xunit;

namespace Gsk.Tests;

public class FunctionsTests
{
    [Fact]
    public void ValueHelpersSetGetDupAndTakeNodes()
    {
        var type = new GObject.Type(Native.RenderNodeGetType());
        var node = Native.ColorNode(1, 0, 0);

        using (var value = new GObject.Value(type))
        {
            Assert.Null(Functions.ValueGetRenderNode(value));
            Assert.Null(Functions.ValueDupRenderNode(value));
            Functions.ValueSetRenderNode(value, new RenderNode(node));
            Assert.Equal(node, Functions.ValueGetRenderNode(value)!.Handle);
            Assert.Equal(2, Native.RefCount(node));
            Assert.Equal(node, Functions.ValueDupRenderNode(value)!.Handle);
            Assert.Equal(3, Native.RefCount(node));
            GObject.Internal.Object.Unref(node);
        }
        Assert.Equal(1, Native.RefCount(node));

        using (var value = new GObject.Value(type))
        {
            Functions.ValueTakeRenderNode(value, new RenderNode(node));
            Assert.Equal(node, Functions.ValueGetRenderNode(value)!.Handle);
        }
        // The value dropped the reference it was handed; the caller's own is left.
        Assert.Equal(1, Native.RefCount(node));
        Assert.Equal(Native.Rgba(1, 0, 0), Native.Read<Gdk.Internal.RGBAData>(Gsk.Internal.ColorNode.GetColor(node)));
    }

    [Fact]
    public void SerializationErrorQuarkIsStableAndNonZero()
    {
        var quark = Functions.SerializationErrorQuark();

        Assert.NotEqual(0u, quark.Value);
        Assert.Equal(quark, Functions.SerializationErrorQuark());
    }
}
