/*
 * For each of three renderer types, these tests try all three creation routes: `New`,
 * `NewWithProperties` with no properties, and the parameterless constructor. The resulting object
 * must have the expected native type and be the existing wrapper when its pointer is wrapped
 * again. Its native reference count must also be exactly 1.
 */
using System;
using Xunit;

namespace Gsk.Tests;

public class RendererTests
{
    [Fact]
    public void EachWayOfCreatingARendererGivesAWrapperThatOwnsOnlyItsToggleReference()
    {
        foreach (var renderer in new CairoRenderer[] { CairoRenderer.New(), CairoRenderer.NewWithProperties([]), new CairoRenderer() })
            AssertRenderer(renderer, CairoRenderer.GetGType(), CairoRenderer.NewFromPointer);
        foreach (var renderer in new GLRenderer[] { GLRenderer.New(), GLRenderer.NewWithProperties([]), new GLRenderer() })
            AssertRenderer(renderer, GLRenderer.GetGType(), GLRenderer.NewFromPointer);
        foreach (var renderer in new BroadwayRenderer[] { BroadwayRenderer.New(), BroadwayRenderer.NewWithProperties([]), new BroadwayRenderer() })
            AssertRenderer(renderer, BroadwayRenderer.GetGType(), BroadwayRenderer.NewFromPointer);
    }

    /// <summary>
    /// `fromPointer` is called with `false` as its second argument; `Assert.Same` then requires
    /// that the wrapper already tied to this pointer comes back, not a new one.
    /// </summary>
    private static void AssertRenderer<T>(T renderer, GObject.Type type, Func<nint, bool, T> fromPointer) where T : Renderer
    {
        var ptr = renderer.Handle.DangerousGetHandle();

        Assert.Equal(type, Native.TypeOf(ptr));
        Assert.Same(renderer, fromPointer(ptr, false));
        // A count of 1 means the wrapper holds a single reference, the toggle reference named in
        // the test, and creation left no extra one.
        Assert.Equal(1, Native.RefCount(ptr));
    }
}
