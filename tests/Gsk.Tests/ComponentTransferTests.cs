/*
 * These tests cover the six ways of making a ComponentTransfer, their copies and their equality,
 * and releasing one twice. The first test copies one transfer of each kind and checks the copy
 * against its source. It then lets every source go and compares each copy with a fresh transfer of
 * every kind. Only a copy and a transfer of its own kind should be equal. The other tests check
 * that differing parameters and differing table lengths make transfers unequal, and that Free
 * followed by Dispose runs without a second release.
 */
using System;
using Xunit;

namespace Gsk.Tests;

public class ComponentTransferTests
{
    /// <summary>
    /// Each maker returns a new transfer with fixed arguments, so two calls of the same maker
    /// should compare equal.
    /// </summary>
    private static readonly Func<ComponentTransfer>[] Makers =
    [
        ComponentTransfer.NewIdentity,
        () => ComponentTransfer.NewLevels(4),
        () => ComponentTransfer.NewLinear(0.5f, 0.25f),
        () => ComponentTransfer.NewGamma(2, 2, 0.1f),
        () => ComponentTransfer.NewDiscrete([0, 0.5f, 1]),
        () => ComponentTransfer.NewTable([0, 0.5f, 1]),
    ];

    private static nint Ptr(ComponentTransfer transfer) => transfer.Handle.DangerousGetHandle();

    [Fact]
    public void EachConstructorMakesItsOwnKindAndCopiesOutliveTheirSource()
    {
        var copies = new ComponentTransfer[Makers.Length];
        for (var i = 0; i < Makers.Length; i++)
        {
            // The source is disposed at the end of each pass, so the second loop compares copies
            // whose sources are already gone.
            using var source = Makers[i]();
            copies[i] = source.Copy();
            Assert.True(ComponentTransfer.Equal(Ptr(source), Ptr(copies[i])));
        }

        for (var i = 0; i < Makers.Length; i++)
            for (var j = 0; j < Makers.Length; j++)
            {
                using var fresh = Makers[j]();
                // There are 6 by 6 = 36 comparisons, and equality is expected only on the 6 where
                // i equals j.
                Assert.Equal(i == j, ComponentTransfer.Equal(Ptr(copies[i]), Ptr(fresh)));
            }
    }

    [Fact]
    public void EqualTellsParametersAndTableLengthsApart()
    {
        using var linear = ComponentTransfer.NewLinear(0.5f, 0.25f);
        using var sameLinear = ComponentTransfer.NewLinear(0.5f, 0.25f);
        using var otherLinear = ComponentTransfer.NewLinear(0.5f, 0.3f);
        using var table = ComponentTransfer.NewTable([0, 1]);
        using var longerTable = ComponentTransfer.NewTable([0, 1, 1]);

        Assert.True(Functions.ComponentTransferEqual(Ptr(linear), Ptr(sameLinear)));
        Assert.False(Functions.ComponentTransferEqual(Ptr(linear), Ptr(otherLinear)));
        // The two tables are compared in both orders, so a length mismatch must be caught
        // whichever side is the longer.
        Assert.False(ComponentTransfer.Equal(Ptr(table), Ptr(longerTable)));
        Assert.False(ComponentTransfer.Equal(Ptr(longerTable), Ptr(table)));
    }

    [Fact]
    public void FreeReleasesTheTransferOnlyOnce()
    {
        // There is no using here, because the test releases the transfer by hand; it passes if
        // Dispose after Free does not fail.
        var transfer = ComponentTransfer.NewTable([0, 1]);
        transfer.Free();
        transfer.Dispose();
    }
}
