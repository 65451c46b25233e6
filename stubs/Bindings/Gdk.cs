// Stand-in for the Gdk bindings: only the members that the Gsk library and its callers use.
// GetGType imports the GTK library (libgtk-4.so.1), the same one the Gsk library maps to.
using System;
using System.Runtime.InteropServices;

namespace Gdk
{
    public enum ColorChannel
    {
        Red,
        Green,
        Blue,
        Alpha,
    }

    /// <summary>The wrapper of a `GdkTexture`.</summary>
    public class Texture : GObject.Object, GObject.GTypeProvider, GObject.InstanceFactory
    {
        private Texture(GObject.Internal.ObjectHandle handle) : base(handle) { }

        [DllImport("libgtk-4.so.1", EntryPoint = "gdk_texture_get_type")]
        private static extern nuint GetTypeValue();

        public static GObject.Type GetGType() => (GObject.Type) GetTypeValue();

        static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
        {
            var texture = new Texture(new GObject.Internal.ObjectHandle(handle));
            GObject.Internal.InstanceCache.AddToggleRef(texture);
            return texture;
        }
    }
}

namespace Gdk.Internal
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBAData
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;
    }

    public abstract class RGBAHandle : SafeHandle
    {
        protected RGBAHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }
        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    public class RGBAUnownedHandle : RGBAHandle
    {
        internal RGBAUnownedHandle() : base(false) { }
        protected override bool ReleaseHandle() => true;
    }

    public class RGBAManagedHandle : RGBAHandle
    {
        private RGBAManagedHandle(IntPtr ptr) : base(true) => SetHandle(ptr);
        public static RGBAHandle Create(RGBAData data) => new RGBAManagedHandle(Graphene.Internal.Struct.Alloc(data));
        protected override bool ReleaseHandle() { Marshal.FreeHGlobal(handle); return true; }
    }
}
