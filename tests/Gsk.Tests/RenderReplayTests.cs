/*
 * These tests check how `RenderReplay` passes nodes, fonts and textures through its filters. With
 * no filters set, each `Filter*` call gives back its input. With filters set, each filter is
 * called with the input, and its result is what comes back; the node filter can hand any node it
 * does not replace to `r.Default`. A filter returning null surfaces as a zero pointer at the raw
 * level. The last test checks that an explicit `Free` followed by `Dispose` is allowed.
 */
using System;
using Gsk.Internal;
using Xunit;

namespace Gsk.Tests;

public class RenderReplayTests
{
    private readonly IntPtr red = Native.ColorNode(1, 0, 0);
    private readonly IntPtr green = Native.ColorNode(0, 1, 0);
    private readonly Pango.Font font = Native.LoadFont("Sans 12");
    private readonly Gdk.Texture texture = NewTexture();

    /// <summary>
    /// Creates a plain texture object from its GType with no properties; `true` is passed as the
    /// ownership flag when wrapping the new handle.
    /// </summary>
    private static Gdk.Texture NewTexture()
        => GObject.Internal.InstanceWrapper.WrapHandle<Gdk.Texture>(GObject.Internal.Object.NewWithProperties(Gdk.Texture.GetGType(), []), true);

    [Fact]
    public void WithoutFiltersTheSameNodeFontAndTextureComeBack()
    {
        using var replay = RenderReplay.New();
        var container = ContainerNode.New([red, green], 2);

        // A null-forgiving `!` is used because `FilterNode` is nullable; the returned handle must
        // be the very pointer passed in.
        Assert.Equal(container, replay.FilterNode(new RenderNode(container))!.Handle);
        Assert.Same(font, replay.FilterFont(font));
        Assert.Same(texture, replay.FilterTexture(texture));
    }

    [Fact]
    public void FiltersAreCalledAndWhatTheyReturnComesBack()
    {
        using var replay = RenderReplay.New();
        var blue = Native.ColorNode(0, 0, 1);
        var container = ContainerNode.New([red, green], 2);
        // Only `red` is swapped for `blue`; every other node goes through `r.Default`. For the
        // container, the assertions below show this yields a new container of the same type whose
        // children were filtered in order: blue, then green.
        replay.SetNodeFilter((r, node) => node.Handle == red ? new RenderNode(blue) : r.Default(node)!);

        var filtered = replay.FilterNode(new RenderNode(container))!.Handle;

        Assert.NotEqual(container, filtered);
        Assert.Equal(new GObject.Type(ContainerNode.GetGType()), Native.TypeOf(filtered));
        Assert.Equal(2u, ContainerNode.GetNChildren(filtered));
        Assert.Equal(blue, ContainerNode.GetChild(filtered, 0));
        Assert.Equal(green, ContainerNode.GetChild(filtered, 1));

        var otherFont = Native.LoadFont("Serif 20");
        var otherTexture = NewTexture();
        // These capture what each filter receives, so the test can check the filter was called
        // with the original font and texture.
        object? fontSeen = null, textureSeen = null;
        replay.SetFontFilter((r, f) => { fontSeen = f; return otherFont; });
        replay.SetTextureFilter((r, t) => { textureSeen = t; return otherTexture; });

        Assert.Same(otherFont, replay.FilterFont(font));
        Assert.Same(font, fontSeen);
        Assert.Same(otherTexture, replay.FilterTexture(texture));
        Assert.Same(texture, textureSeen);

        replay.SetFontFilter((r, f) => null!);
        replay.SetTextureFilter((r, t) => null!);
        // Null filter results are checked through the raw calls, where they appear as
        // `IntPtr.Zero` rather than a managed object.
        Assert.Equal(IntPtr.Zero, Gsk.Internal.RenderReplay.FilterFont(replay.Handle, font.Handle.DangerousGetHandle()));
        Assert.Equal(IntPtr.Zero, Gsk.Internal.RenderReplay.FilterTexture(replay.Handle, texture.Handle.DangerousGetHandle()));
    }

    [Fact]
    public void FreeReleasesTheReplayOnlyOnce()
    {
        for (var i = 0; i < 3; i++)
        {
            // Each pass calls `Free` and then `Dispose` on the same replay; the test asserts
            // nothing and passes as long as neither call throws.
            var replay = RenderReplay.New();
            replay.Free();
            replay.Dispose();
        }
    }
}
