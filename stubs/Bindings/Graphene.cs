// Stand-in for the Graphene bindings: the plain structs that the Gsk library passes and reads,
// each with a handle that a caller makes with XManagedHandle.Create(XData).
using System;
using System.Runtime.InteropServices;

namespace Graphene.Internal
{
    [StructLayout(LayoutKind.Sequential)]
    public struct PointData
    {
        public float X;
        public float Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SizeData
    {
        public float Width;
        public float Height;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RectData
    {
        public PointData Origin;
        public SizeData Size;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vec4Data
    {
        public float X;
        public float Y;
        public float Z;
        public float W;
    }

    /// <summary>A 4x4 matrix, row by row.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MatrixData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public float[] Values;
    }

    internal static class Struct
    {
        /// <summary>Copies the struct into a new block of native memory.</summary>
        internal static IntPtr Alloc<T>(T data) where T : struct
        {
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            Marshal.StructureToPtr(data, ptr, false);
            return ptr;
        }
    }

    public abstract class RectHandle : SafeHandle
    {
        protected RectHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }
        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    public class RectUnownedHandle : RectHandle
    {
        internal RectUnownedHandle() : base(false) { }
        protected override bool ReleaseHandle() => true;
    }

    public class RectManagedHandle : RectHandle
    {
        private RectManagedHandle(IntPtr ptr) : base(true) => SetHandle(ptr);
        public static RectHandle Create(RectData data) => new RectManagedHandle(Struct.Alloc(data));
        protected override bool ReleaseHandle() { Marshal.FreeHGlobal(handle); return true; }
    }

    public abstract class PointHandle : SafeHandle
    {
        protected PointHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }
        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    public class PointUnownedHandle : PointHandle
    {
        internal PointUnownedHandle() : base(false) { }
        protected override bool ReleaseHandle() => true;
    }

    public class PointManagedHandle : PointHandle
    {
        private PointManagedHandle(IntPtr ptr) : base(true) => SetHandle(ptr);
        public static PointHandle Create(PointData data) => new PointManagedHandle(Struct.Alloc(data));
        protected override bool ReleaseHandle() { Marshal.FreeHGlobal(handle); return true; }
    }

    public abstract class MatrixHandle : SafeHandle
    {
        protected MatrixHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }
        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    public class MatrixUnownedHandle : MatrixHandle
    {
        internal MatrixUnownedHandle() : base(false) { }
        protected override bool ReleaseHandle() => true;
    }

    public class MatrixManagedHandle : MatrixHandle
    {
        private MatrixManagedHandle(IntPtr ptr) : base(true) => SetHandle(ptr);
        public static MatrixHandle Create(MatrixData data) => new MatrixManagedHandle(Struct.Alloc(data));
        protected override bool ReleaseHandle() { Marshal.FreeHGlobal(handle); return true; }
    }

    public abstract class Vec4Handle : SafeHandle
    {
        protected Vec4Handle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }
        public override bool IsInvalid => handle == IntPtr.Zero;
    }

    public class Vec4UnownedHandle : Vec4Handle
    {
        internal Vec4UnownedHandle() : base(false) { }
        protected override bool ReleaseHandle() => true;
    }

    public class Vec4ManagedHandle : Vec4Handle
    {
        private Vec4ManagedHandle(IntPtr ptr) : base(true) => SetHandle(ptr);
        public static Vec4Handle Create(Vec4Data data) => new Vec4ManagedHandle(Struct.Alloc(data));
        protected override bool ReleaseHandle() { Marshal.FreeHGlobal(handle); return true; }
    }
}
