using System.Linq;
using System.Runtime.InteropServices;
using Gsk.Internal;
using Xunit;

namespace Gsk.Tests;

public class ColorStopTests
{
    [Fact]
    public void ToArrayReadsEachStopWithItsOffsetAndColor()
    {
        var stops = new[] { Native.Stop(0, 1, 0, 0), Native.Stop(0.25f, 0, 1, 0), Native.Stop(1, 0, 0, 1) };
        var ptr = Native.Stops(stops);
        try
        {
            var read = new ColorStopArrayUnownedHandle(ptr, stops.Length).ToArray(stops.Length);

            Assert.Equal(stops, read.Select(stop => Native.Read<ColorStopData>(stop.Handle)));
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }
}
