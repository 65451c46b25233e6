// Stand-in for the Pango bindings: the wrapper of a `PangoFont` made by Debian's Pango
// (libpango-1.0.so.0), with only the members that the Gsk library calls.
using System;

namespace Pango
{
    public class Font : GObject.Object, GObject.InstanceFactory
    {
        private Font(GObject.Internal.ObjectHandle handle) : base(handle) { }

        static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
        {
            var font = new Font(new GObject.Internal.ObjectHandle(handle));
            GObject.Internal.InstanceCache.AddToggleRef(font);
            return font;
        }
    }
}
