/*
 * These helpers build native values for the tests and read native memory back. They make colour
 * stops, RGBA values, bounds and colour nodes. They read a GObject's reference count and type
 * straight from its memory, and they import the few GTK and Pango functions that the tests call
 * directly. Pointers that these helpers return belong to the caller: stop arrays come from
 * AllocHGlobal, and each colour node carries the reference from its constructor. LoadFont loads a
 * real font and hands it to InstanceWrapper, so a cached wrapper is reused and the font is kept by
 * a toggle reference.
 */
using System;
using System.Runtime.InteropServices;
using Gsk.Internal;

namespace Gsk.Tests;

/// <summary>Values that the tests write to native memory and read back.</summary>
internal static class Native
{
    /// <summary>
    /// The colour is always opaque, with alpha 1.
    /// </summary>
    public static ColorStopData Stop(float offset, float red, float green, float blue)
        => new() { Offset = offset, Color = new Gdk.Internal.RGBAData { Red = red, Green = green, Blue = blue, Alpha = 1 } };

    /// <summary>Lays the stops out one after another, as a native array of GskColorStop.</summary>
    public static IntPtr Stops(ColorStopData[] stops)
    {
        // The stops are packed one after another: stop i starts at i times the marshalled size, so
        // three stops take three sizes and the last starts at twice the size; the caller frees the
        // block with FreeHGlobal.
        var size = Marshal.SizeOf<ColorStopData>();
        var ptr = Marshal.AllocHGlobal(size * stops.Length);
        for (var i = 0; i < stops.Length; i++)
            Marshal.StructureToPtr(stops[i], ptr + i * size, false);
        return ptr;
    }

    /// <summary>
    /// The struct is copied out of the handle's memory, so the handle must still hold a live
    /// pointer.
    /// </summary>
    public static T Read<T>(SafeHandle handle) => Marshal.PtrToStructure<T>(handle.DangerousGetHandle());

    public static readonly Graphene.Internal.RectData Bounds = new() { Origin = new() { X = 1, Y = 2 }, Size = new() { Width = 30, Height = 40 } };

    public static Gdk.Internal.RGBAData Rgba(float red, float green, float blue) => new() { Red = red, Green = green, Blue = blue, Alpha = 1 };

    public static IntPtr ColorNode(float red, float green, float blue)
    {
        // Both temporary blocks are freed when this returns, after the node has been made from
        // them.
        using var rgba = Gdk.Internal.RGBAManagedHandle.Create(Rgba(red, green, blue));
        using var bounds = Graphene.Internal.RectManagedHandle.Create(Bounds);
        return Gsk.Internal.ColorNode.New(rgba, bounds);
    }

    /// <summary>The reference count of a GObject: the int after its class pointer.</summary>
    public static int RefCount(IntPtr obj) => Marshal.ReadInt32(obj, IntPtr.Size);

    /// <summary>The GType of a GObject: the first field of its class.</summary>
    public static GObject.Type TypeOf(IntPtr obj) => new((nuint) Marshal.ReadIntPtr(Marshal.ReadIntPtr(obj)));

    /// <summary>
    /// This GType is what the tests pass to GObject.Value, so that a value can hold render nodes.
    /// </summary>
    [DllImport("libgtk-4.so.1", EntryPoint = "gsk_render_node_get_type")]
    public static extern nuint RenderNodeGetType();

    /// <summary>
    /// A stroke made here is not wrapped, so the caller must pass it to StrokeFree.
    /// </summary>
    [DllImport("libgtk-4.so.1", EntryPoint = "gsk_stroke_new")]
    public static extern IntPtr StrokeNew(float lineWidth);

    [DllImport("libgtk-4.so.1", EntryPoint = "gsk_stroke_free")]
    public static extern void StrokeFree(IntPtr stroke);

    /// <summary>A real font, loaded through Debian's Pango with its FreeType font map.</summary>
    public static Pango.Font LoadFont(string description)
    {
        var fontMap = pango_ft2_font_map_new();
        var desc = pango_font_description_from_string(description);
        // The context is created from the same font map that then loads the font.
        var font = pango_font_map_load_font(fontMap, pango_font_map_create_context(fontMap), desc);
        // The description is used only by the load, so it is freed as soon as the font exists.
        pango_font_description_free(desc);
        // Passing ownsHandle as true makes WrapHandle drop the reference the load returned,
        // leaving the wrapper's toggle reference to keep the font alive.
        return GObject.Internal.InstanceWrapper.WrapHandle<Pango.Font>(font, true);
    }

    [DllImport("libpangoft2-1.0.so.0")]
    private static extern IntPtr pango_ft2_font_map_new();

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_font_map_create_context(IntPtr fontMap);

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_font_description_from_string([MarshalAs(UnmanagedType.LPUTF8Str)] string description);

    [DllImport("libpango-1.0.so.0")]
    private static extern void pango_font_description_free(IntPtr description);

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_font_map_load_font(IntPtr fontMap, IntPtr context, IntPtr description);
}
