// Stand-in for the GObject bindings: only the members that the Gsk library calls, handing on to
// Debian's native GObject (libgobject-2.0.so.0).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GObject
{
    /// <summary>A GType.</summary>
    public readonly record struct Type(nuint Value)
    {
        public static explicit operator Type(nuint value) => new(value);
    }

    /// <summary>A class that can tell its GType.</summary>
    public interface GTypeProvider
    {
        static abstract Type GetGType();
    }

    /// <summary>A class that can wrap a native instance.</summary>
    public interface InstanceFactory
    {
        static abstract object Create(IntPtr handle, bool ownsHandle);
    }

    /// <summary>Names the handle class of a wrapper.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HandleAttribute<T> : Attribute where T : Internal.ObjectHandle
    {
    }

    /// <summary>A GValue in native memory, initialised with a type; Dispose unsets and frees it.</summary>
    public sealed class Value : IDisposable
    {
        // sizeof (GValue): the GType and two 8-byte data words.
        internal const int Size = 24;

        public IntPtr Handle { get; }

        public Value(Type type)
        {
            Handle = Marshal.AllocHGlobal(Size);
            Marshal.Copy(new byte[Size], 0, Handle, Size);
            g_value_init(Handle, type.Value);
        }

        public void Dispose()
        {
            g_value_unset(Handle);
            Marshal.FreeHGlobal(Handle);
        }

        [DllImport("libgobject-2.0.so.0")]
        private static extern IntPtr g_value_init(IntPtr value, nuint type);

        [DllImport("libgobject-2.0.so.0")]
        private static extern void g_value_unset(IntPtr value);
    }

    /// <summary>A property name and the value to construct an object with.</summary>
    public sealed class ConstructArgument
    {
        public ConstructArgument(string name, Value value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public Value Value { get; }
    }

    /// <summary>A handle made before the wrapper, and what to do once the wrapper exists.</summary>
    public sealed class CreationData
    {
        public Internal.ObjectHandle Handle { get; init; }
        public Action<Object> Setup { get; init; }
    }

    /// <summary>The managed wrapper of a GObject.</summary>
    public class Object
    {
        public Internal.ObjectHandle Handle { get; }

        protected Object(Internal.ObjectHandle handle)
        {
            Handle = handle;
        }

        protected Object(CreationData data)
        {
            Handle = data.Handle;
            data.Setup(this);
        }
    }
}

namespace GObject.Internal
{
    /// <summary>
    /// The pointer of a wrapped GObject. Releasing it removes the wrapper's toggle reference.
    /// </summary>
    public class ObjectHandle : SafeHandle
    {
        public ObjectHandle(IntPtr handle) : base(IntPtr.Zero, true)
        {
            SetHandle(handle);
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle()
        {
            InstanceCache.RemoveToggleRef(handle);
            return true;
        }
    }

    public static class Object
    {
        public static IntPtr NewWithProperties(Type type, ConstructArgument[] constructArguments)
        {
            // GObject reads the values as one array of GValues, so they are copied side by side; the
            // names go as LPStr, which is UTF-8 on Unix.
            var values = new byte[constructArguments.Length * Value.Size];
            for (var i = 0; i < constructArguments.Length; i++)
                Marshal.Copy(constructArguments[i].Value.Handle, values, i * Value.Size, Value.Size);
            var names = constructArguments.Select(a => a.Name).ToArray();
            return g_object_new_with_properties(type.Value, (uint) names.Length, names, values);
        }

        [DllImport("libgobject-2.0.so.0", EntryPoint = "g_object_ref")]
        public static extern IntPtr Ref(IntPtr obj);

        [DllImport("libgobject-2.0.so.0", EntryPoint = "g_object_unref")]
        public static extern void Unref(IntPtr obj);

        [DllImport("libgobject-2.0.so.0")]
        private static extern IntPtr g_object_new_with_properties(nuint type, uint nProperties,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] names, byte[] values);
    }

    /// <summary>
    /// Records each wrapper under its pointer, with a toggle reference on the object: the wrapper
    /// is held strongly while other native references exist, weakly when the toggle ref is the last.
    /// </summary>
    public static class InstanceCache
    {
        private sealed class Entry
        {
            public WeakReference<GObject.Object> Weak;
            public GObject.Object Strong;
        }

        private delegate void ToggleNotify(IntPtr data, IntPtr obj, bool isLastRef);

        private static readonly Dictionary<IntPtr, Entry> Entries = new();
        private static readonly ToggleNotify Notify = OnToggle;

        public static void AddToggleRef(GObject.Object obj)
        {
            var ptr = obj.Handle.DangerousGetHandle();
            lock (Entries)
                Entries[ptr] = new Entry { Weak = new WeakReference<GObject.Object>(obj), Strong = obj };
            g_object_add_toggle_ref(ptr, Notify, IntPtr.Zero);
        }

        internal static GObject.Object Get(IntPtr ptr)
        {
            lock (Entries)
                return Entries.TryGetValue(ptr, out var entry) && entry.Weak.TryGetTarget(out var obj) ? obj : null;
        }

        internal static void RemoveToggleRef(IntPtr ptr)
        {
            lock (Entries)
            {
                // A newer wrapper may have been recorded for the pointer since this one was dropped.
                if (Entries.TryGetValue(ptr, out var entry) && !entry.Weak.TryGetTarget(out _))
                    Entries.Remove(ptr);
            }
            g_object_remove_toggle_ref(ptr, Notify, IntPtr.Zero);
        }

        private static void OnToggle(IntPtr data, IntPtr obj, bool isLastRef)
        {
            lock (Entries)
            {
                if (Entries.TryGetValue(obj, out var entry))
                    entry.Strong = isLastRef ? null : entry.Weak.TryGetTarget(out var target) ? target : null;
            }
        }

        [DllImport("libgobject-2.0.so.0")]
        private static extern void g_object_add_toggle_ref(IntPtr obj, ToggleNotify notify, IntPtr data);

        [DllImport("libgobject-2.0.so.0")]
        private static extern void g_object_remove_toggle_ref(IntPtr obj, ToggleNotify notify, IntPtr data);
    }

    public static class InstanceWrapper
    {
        /// <summary>
        /// Returns the wrapper recorded for the pointer, else a new one; for an owned pointer the
        /// extra reference is dropped, since the wrapper's toggle reference keeps the object.
        /// </summary>
        public static T WrapHandle<T>(IntPtr handle, bool ownsHandle) where T : GObject.Object, InstanceFactory
        {
            var obj = InstanceCache.Get(handle) as T ?? (T) T.Create(handle, ownsHandle);
            if (ownsHandle)
                Object.Unref(handle);
            return obj;
        }
    }

    public static class Functions
    {
        [DllImport("libgobject-2.0.so.0", EntryPoint = "g_boxed_copy")]
        private static extern IntPtr BoxedCopy(nuint type, IntPtr src);

        [DllImport("libgobject-2.0.so.0", EntryPoint = "g_boxed_free")]
        private static extern void BoxedFree(nuint type, IntPtr boxed);

        public static IntPtr BoxedCopy(Type type, IntPtr src) => BoxedCopy(type.Value, src);

        public static void BoxedFree(Type type, IntPtr boxed) => BoxedFree(type.Value, boxed);
    }
}
