using System;
using System.Runtime.Versioning;

namespace Gsk;

///<summary>
///`GskRenderer` that renders to Broadway streams.
///</summary>
[UnsupportedOSPlatform("OSX")]
[UnsupportedOSPlatform("Windows")]
[GObject.HandleAttribute<Gsk.Internal.BroadwayRendererHandle>]
public class BroadwayRenderer : Renderer, GObject.GTypeProvider, GObject.InstanceFactory
{
    /// <summary>
    /// Wraps an existing handle without adding or dropping a reference; the factory methods below
    /// do the reference bookkeeping.
    /// </summary>
    protected internal BroadwayRenderer(Gsk.Internal.BroadwayRendererHandle handle) : base(handle) { }

    /// <summary>
    /// Routes through CreateLegacy, so the native object exists before the base constructor runs.
    /// </summary>
    [System.Obsolete("Regular C# constructors on native classes will be removed in a future version. Please see the linked documentation for more details. It contains scenarios and possible solutions to prepare for the upcoming changes.", DiagnosticId = "GirCore1007", UrlFormat = "https://gircore.github.io/docs/integration/diagnostic/1007.html")]
    public BroadwayRenderer(params GObject.ConstructArgument[] constructArguments) : this(CreateLegacy(constructArguments))
    {
    }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected BroadwayRenderer(GObject.CreationData data) : base(data) { }

    ///<summary>Creates a new instance of <c>BroadwayRenderer</c> with the provided properties.</summary>
    ///<param name="constructArguments">Since this is an adapter based on GObject you can pass <c>Property</c> structs to set things like events here. See the remarks section for an example.</param>
    ///<remarks>
    ///<example>
    ///<code language="c#">
    /// var element = BroadwayRenderer.NewWithProperties(new Property[]{
    ///    new Property{
    ///        Key = "name",
    ///        Value = new GLib.Value("hello-world")
    ///    },
    ///    new Property{
    ///        Key = "data",
    ///        Value = new GLib.Value("42")
    ///    }
    /// });
    /// element.Vfunc_activate = delegate(...) // Set vfunc
    /// element.OnDestroy += delegate(..) { } // Attach Handler to signal
    /// </code>
    ///</example>
    ///</remarks>
    public static BroadwayRenderer NewWithProperties(GObject.ConstructArgument[] constructArguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), constructArguments);
        return CreateInstance(ptr);
    }

    /// <summary>Constructs a <see cref="BroadwayRenderer"/> from an unmanaged pointer.</summary>
    /// <param name="ptr">The native pointer.</param>
    /// <param name="ownsHandle">Whether to own the native memory.</param>
    public static new BroadwayRenderer NewFromPointer(nint ptr, bool ownsHandle)
        => GObject.Internal.InstanceWrapper.WrapHandle<BroadwayRenderer>(ptr, ownsHandle);

    ///<summary>Creates a new <c>GskRenderer</c> that renders to Broadway streams.</summary>
    public static BroadwayRenderer New()
    {
        var ptr = Gsk.Internal.BroadwayRenderer.New();
        return CreateInstance(ptr);
    }

    /// <summary>
    /// The order matters. The toggle ref is added first and takes its own reference, and only then
    /// is the construction reference dropped. Reversing the two could drop the count to zero before
    /// the wrapper holds anything.
    /// </summary>
    private static BroadwayRenderer CreateInstance(nint ptr)
    {
        var newObject = new BroadwayRenderer(new Gsk.Internal.BroadwayRendererHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        GObject.Internal.Object.Unref(ptr);
        return newObject;
    }

    /// <summary>
    /// The toggle ref needs the managed object, which does not exist yet when the handle is made.
    /// So AddToggleRef and the matching Unref are deferred into Setup and receive that object as
    /// obj.
    /// </summary>
    private static GObject.CreationData CreateLegacy(GObject.ConstructArgument[] arguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), arguments);
        var handle = new Gsk.Internal.BroadwayRendererHandle(ptr);

        return new GObject.CreationData
        {
            Handle = handle,
            Setup = obj =>
            {
                // Same order as CreateInstance: take the toggle ref before releasing the reference
                // returned by NewWithProperties.
                GObject.Internal.InstanceCache.AddToggleRef(obj);
                GObject.Internal.Object.Unref(obj.Handle.DangerousGetHandle());
            }
        };
    }

    ///<summary>Gets the type information for the <c>BroadwayRenderer</c> class</summary>
    public static new GObject.Type GetGType() => (GObject.Type) Gsk.Internal.BroadwayRenderer.GetGType();

    /// <summary>
    /// Unlike CreateInstance, no Unref follows the toggle ref here, so the reference the incoming
    /// handle carries is not released by this method.
    /// </summary>
    static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
    {
        var newObject = new BroadwayRenderer(new Gsk.Internal.BroadwayRendererHandle(handle));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        return newObject;
    }
}
