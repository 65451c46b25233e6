// Stand-in for the GLib bindings: only the members that the Gsk library calls, handing on to
// Debian's native GLib (libglib-2.0.so.0).
using System;
using System.Runtime.InteropServices;

namespace GLib
{
    /// <summary>A record whose native memory is a boxed GLib value.</summary>
    public interface BoxedRecord
    {
        IntPtr GetHandle();
    }

    /// <summary>A GQuark: a non-zero integer that stands for a string.</summary>
    public readonly record struct Quark(uint Value)
    {
        public static explicit operator Quark(uint value) => new(value);
    }

    /// <summary>Reports an exception that reached a native callback.</summary>
    public static class UnhandledException
    {
        public static void Raise(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>Imported statically by the generated files; no member of it is called.</summary>
    public static class AbiStructExtension
    {
    }

    public static class Functions
    {
        [DllImport("libglib-2.0.so.0", EntryPoint = "g_memdup2")]
        public static extern IntPtr Memdup2(IntPtr mem, UIntPtr byteSize);

        [DllImport("libglib-2.0.so.0", EntryPoint = "g_free")]
        public static extern void Free(IntPtr mem);
    }
}

namespace GLib.Internal
{
    public delegate void DestroyNotify(IntPtr data);

    /// <summary>A NUL-terminated UTF-8 string in native memory.</summary>
    public abstract class NonNullableUtf8StringHandle : SafeHandle
    {
        protected NonNullableUtf8StringHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle)
        {
        }

        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    /// <summary>A UTF-8 copy of a managed string that this handle frees.</summary>
    public class NonNullableUtf8StringOwnedHandle : NonNullableUtf8StringHandle
    {
        private NonNullableUtf8StringOwnedHandle(IntPtr ptr) : base(true)
        {
            SetHandle(ptr);
        }

        public static NonNullableUtf8StringOwnedHandle Create(string value)
            => new(Marshal.StringToCoTaskMemUTF8(value));

        protected override bool ReleaseHandle()
        {
            Marshal.FreeCoTaskMem(handle);
            return true;
        }
    }

    /// <summary>A string borrowed from native code; it is never freed here.</summary>
    public class NonNullableUtf8StringUnownedHandle : NonNullableUtf8StringHandle
    {
        internal NonNullableUtf8StringUnownedHandle() : base(false)
        {
        }

        protected override bool ReleaseHandle() => true;
    }
}
