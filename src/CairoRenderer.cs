using System;

namespace Gsk;

///<summary>Renders node using Cairo.</summary>
[GObject.HandleAttribute<Gsk.Internal.CairoRendererHandle>]
public class CairoRenderer : Renderer, GObject.GTypeProvider, GObject.InstanceFactory
{
    /// <summary>
    /// Adopts the handle as is; reference counting is left to the callers below.
    /// </summary>
    protected internal CairoRenderer(Gsk.Internal.CairoRendererHandle handle) : base(handle) { }

    /// <summary>
    /// Legacy path: the native object is built in CreateLegacy before the base constructor receives
    /// it.
    /// </summary>
    [System.Obsolete("Regular C# constructors on native classes will be removed in a future version. Please see the linked documentation for more details. It contains scenarios and possible solutions to prepare for the upcoming changes.", DiagnosticId = "GirCore1007", UrlFormat = "https://gircore.github.io/docs/integration/diagnostic/1007.html")]
    public CairoRenderer(params GObject.ConstructArgument[] constructArguments) : this(CreateLegacy(constructArguments))
    {
    }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected CairoRenderer(GObject.CreationData data) : base(data) { }

    ///<summary>Creates a new instance of <c>CairoRenderer</c> with the provided properties.</summary>
    ///<param name="constructArguments">Since this is an adapter based on GObject you can pass <c>Property</c> structs to set things like events here. See the remarks section for an example.</param>
    ///<remarks>
    ///<example>
    ///<code language="c#">
    /// var element = CairoRenderer.NewWithProperties(new Property[]{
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
    public static CairoRenderer NewWithProperties(GObject.ConstructArgument[] constructArguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), constructArguments);
        return CreateInstance(ptr);
    }

    /// <summary>Constructs a <see cref="CairoRenderer"/> from an unmanaged pointer.</summary>
    /// <param name="ptr">The native pointer.</param>
    /// <param name="ownsHandle">Whether to own the native memory.</param>
    public static new CairoRenderer NewFromPointer(nint ptr, bool ownsHandle)
        => GObject.Internal.InstanceWrapper.WrapHandle<CairoRenderer>(ptr, ownsHandle);

    ///<summary>Creates a new `GskRenderer` for rendering using Cairo.</summary>
    public static CairoRenderer New()
    {
        var ptr = Gsk.Internal.CairoRenderer.New();
        return CreateInstance(ptr);
    }

    /// <summary>
    /// The toggle ref must be in place before Unref. It holds its own reference, so dropping the
    /// one from construction leaves the object alive and owned through the toggle ref.
    /// </summary>
    private static CairoRenderer CreateInstance(nint ptr)
    {
        var newObject = new CairoRenderer(new Gsk.Internal.CairoRendererHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        GObject.Internal.Object.Unref(ptr);
        return newObject;
    }

    /// <summary>
    /// The handle is created now, but the toggle ref waits for Setup, because it needs the managed
    /// object, which only exists once the base constructor has the data.
    /// </summary>
    private static GObject.CreationData CreateLegacy(GObject.ConstructArgument[] arguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), arguments);
        var handle = new Gsk.Internal.CairoRendererHandle(ptr);

        return new GObject.CreationData
        {
            Handle = handle,
            Setup = obj =>
            {
                // Toggle ref first, then release the construction reference, so the count never
                // passes through zero.
                GObject.Internal.InstanceCache.AddToggleRef(obj);
                GObject.Internal.Object.Unref(obj.Handle.DangerousGetHandle());
            }
        };
    }

    ///<summary>Gets the type information for the <c>CairoRenderer</c> class</summary>
    public static new GObject.Type GetGType() => (GObject.Type) Gsk.Internal.CairoRenderer.GetGType();

    /// <summary>
    /// No Unref follows here, unlike CreateInstance, so the handle's existing reference is kept.
    /// </summary>
    static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
    {
        var newObject = new CairoRenderer(new Gsk.Internal.CairoRendererHandle(handle));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        return newObject;
    }
}
