/*
 * These tests check that each render node gives back what it was built with. The first four tests
 * read values through the managed node wrappers, each built around a raw handle from a
 * `Gsk.Internal` constructor. The last test stays at the raw level: it calls static `Gsk.Internal`
 * functions on node pointers and reads the returned structs with `Native.Read`. The `red` and
 * `green` colour node pointers are created per test-class instance and reused as children, so most
 * assertions compare a returned child pointer with one of these two.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Gdk.Internal;
using Graphene.Internal;
using Gsk.Internal;
using Xunit;

namespace Gsk.Tests;

public class NodeTests
{
    /// <summary>
    /// Raw node pointers, not wrappers, so a read-back child can be compared by pointer equality.
    /// </summary>
    private readonly IntPtr red = Native.ColorNode(1, 0, 0);
    private readonly IntPtr green = Native.ColorNode(0, 1, 0);

    [Fact]
    public void ComponentTransferNodeReadsBackItsChildAndTheTransferOfEachChannel()
    {
        // Each channel gets a different kind of transfer, so a channel stored in the wrong slot
        // would fail the check below.
        using var r = ComponentTransfer.NewLinear(0.5f, 0);
        using var g = ComponentTransfer.NewGamma(2, 1, 0);
        using var b = ComponentTransfer.NewLevels(3);
        using var a = ComponentTransfer.NewIdentity();
        var node = new ComponentTransferNode(Gsk.Internal.ComponentTransferNode.New(red, r.Handle, g.Handle, b.Handle, a.Handle));

        Assert.Equal(red, node.GetChild().Handle);
        var expected = new[] { r, g, b, a };
        // `expected` is indexed by `(int) channel`, so the loop relies on the channel values being
        // 0 to 3 in red, green, blue, alpha order, matching `r`, `g`, `b`, `a`.
        foreach (var channel in Enum.GetValues<Gdk.ColorChannel>())
        {
            using var transfer = node.GetTransfer(channel);
            // The transfers are compared with `ComponentTransfer.Equal` on their pointers, not by
            // handle identity, so the check passes whether `GetTransfer` returns the same object
            // or a distinct one.
            Assert.True(ComponentTransfer.Equal(transfer.Handle.DangerousGetHandle(), expected[(int) channel].Handle.DangerousGetHandle()));
        }
    }

    [Fact]
    public void CompositeNodeReadsBackChildMaskAndOperator()
    {
        var node = new CompositeNode(Gsk.Internal.CompositeNode.New(red, green, PorterDuff.DestOutSource));

        Assert.Equal(red, node.GetChild().Handle);
        Assert.Equal(green, node.GetMask().Handle);
        Assert.Equal(PorterDuff.DestOutSource, node.GetOperator());
    }

    [Fact]
    public void CopyNodeReadsBackItsChildAndPasteNodeItsDepth()
    {
        using var bounds = RectManagedHandle.Create(Native.Bounds);

        Assert.Equal(red, new CopyNode(Gsk.Internal.CopyNode.New(red)).GetChild().Handle);
        // The cast makes both arguments `nuint`, so `Assert.Equal` binds to a single type and
        // matches `GetDepth`.
        Assert.Equal((nuint) 3, new PasteNode(Gsk.Internal.PasteNode.New(bounds, 3)).GetDepth());
    }

    [Fact]
    public void IsolationNodeReadsBackItsChildAndBothFlags()
    {
        var node = new IsolationNode(Gsk.Internal.IsolationNode.New(red, Isolation.Background | Isolation.CopyPaste));

        Assert.Equal(red, node.GetChild().Handle);
        Assert.Equal(Isolation.Background | Isolation.CopyPaste, node.GetIsolations());
    }

    [Fact]
    public void RawNodesReadBackWhatTheyWereMadeWith()
    {
        using var bounds = RectManagedHandle.Create(Native.Bounds);

        // clip
        var clip = ClipNode.New(red, bounds);
        Assert.Equal(red, ClipNode.GetChild(clip));
        // `Native.Read` turns the returned pointer into a `RectData` value, so the clip is
        // compared field by field with the bounds it was made from.
        Assert.Equal(Native.Bounds, Native.Read<RectData>(ClipNode.GetClip(clip)));

        // colour
        Assert.Equal(Native.Rgba(0, 1, 0), Native.Read<RGBAData>(ColorNode.GetColor(green)));

        // colour matrix and offset
        var matrix = new MatrixData { Values = Enumerable.Range(1, 16).Select(i => (float) i).ToArray() };
        var offset = new Vec4Data { X = 0.1f, Y = 0.2f, Z = 0.3f, W = 0.4f };
        using (var matrixHandle = MatrixManagedHandle.Create(matrix))
        using (var offsetHandle = Vec4ManagedHandle.Create(offset))
        {
            var colorMatrix = ColorMatrixNode.New(red, matrixHandle, offsetHandle);
            Assert.Equal(red, ColorMatrixNode.GetChild(colorMatrix));
            // Only `Values` is compared, because the struct holds an array, and struct equality on
            // it would compare array references. Values 1 to 16 are all distinct, so a reordered
            // matrix would fail.
            Assert.Equal(matrix.Values, Native.Read<MatrixData>(ColorMatrixNode.GetColorMatrix(colorMatrix)).Values);
            Assert.Equal(offset, Native.Read<Vec4Data>(ColorMatrixNode.GetColorOffset(colorMatrix)));
        }

        // conic gradient: centre, rotation, angle and stops
        var stops = new[] { Native.Stop(0, 1, 0, 0), Native.Stop(0.4f, 0, 1, 0), Native.Stop(1, 0, 0, 1) };
        var stopsPtr = Native.Stops(stops);
        var center = new PointData { X = 5, Y = 6 };
        using (var centerHandle = PointManagedHandle.Create(center))
        {
            // The stops live in unmanaged memory from `Native.Stops`, and the unowned handle only
            // wraps that memory with its count. The buffer is freed right after the node is made,
            // so the reads that follow check what the node holds, not this buffer.
            var conic = ConicGradientNode.New(bounds, centerHandle, 30, new ColorStopArrayUnownedHandle(stopsPtr, stops.Length), (nuint) stops.Length);
            Marshal.FreeHGlobal(stopsPtr);
            Assert.Equal(center, Native.Read<PointData>(ConicGradientNode.GetCenter(conic)));
            Assert.Equal(30, ConicGradientNode.GetRotation(conic));
            // The last argument rounds both values to 5 decimal places before comparing, which
            // allows for float error in the angle.
            Assert.Equal(MathF.PI / 3, ConicGradientNode.GetAngle(conic), 5);
            Assert.Equal((nuint) 3, ConicGradientNode.GetNColorStops(conic));
            // `count` comes back through the out parameter and sets how many stop handles are
            // copied into the array.
            var read = ConicGradientNode.GetColorStops(conic, out var count).ToArray((int) count);
            Assert.Equal(stops, read.Select(stop => Native.Read<ColorStopData>(stop.Handle)));
        }

        // container children by index
        var container = ContainerNode.New([red, green], 2);
        // The 2 passed to `New` is the child count; children are indexed from 0, so index 1 is
        // `green`.
        Assert.Equal(2u, ContainerNode.GetNChildren(container));
        Assert.Equal(green, ContainerNode.GetChild(container, 1));

        // cross fade
        var crossFade = CrossFadeNode.New(red, green, 0.25f);
        Assert.Equal(red, CrossFadeNode.GetStartChild(crossFade));
        Assert.Equal(green, CrossFadeNode.GetEndChild(crossFade));
        // Exact float equality is fine here because 0.25 is exactly representable.
        Assert.Equal(0.25f, CrossFadeNode.GetProgress(crossFade));

        // debug
        using (var message = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create("größe"))
        {
            // The message contains non-ASCII characters, so reading it back with `PtrToStringUTF8`
            // checks a UTF-8 round trip. `message` is only disposed after these assertions.
            var debug = DebugNode.New(red, message);
            Assert.Equal(red, DebugNode.GetChild(debug));
            Assert.Equal("größe", Marshal.PtrToStringUTF8(DebugNode.GetMessage(debug).DangerousGetHandle()));
        }

        // fill
        var path = Functions.PathParse("M 0 0 L 10 0 L 10 10 Z")!;
        var fill = FillNode.New(red, path.Handle, FillRule.EvenOdd);
        Assert.Equal(red, FillNode.GetChild(fill));
        Assert.Equal(FillRule.EvenOdd, FillNode.GetFillRule(fill));
    }
}
