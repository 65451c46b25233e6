using System;

namespace Gsk;

///<summary>Renders a scene using OpenGL.</summary>
[GObject.HandleAttribute<Gsk.Internal.GLRendererHandle>]
public class GLRenderer : Renderer, GObject.GTypeProvider, GObject.InstanceFactory
{
    /// <summary>
    /// Adopts the handle without touching its reference count; CreateInstance and the factory
    /// handle that.
    /// </summary>
    protected internal GLRenderer(Gsk.Internal.GLRendererHandle handle) : base(handle) { }

    /// <summary>
    /// Goes through CreateLegacy so the native object is built before the base constructor.
    /// </summary>
    [System.Obsolete("Regular C# constructors on native classes will be removed in a future version. Please see the linked documentation for more details. It contains scenarios and possible solutions to prepare for the upcoming changes.", DiagnosticId = "GirCore1007", UrlFormat = "https://gircore.github.io/docs/integration/diagnostic/1007.html")]
    public GLRenderer(params GObject.ConstructArgument[] constructArguments) : this(CreateLegacy(constructArguments))
    {
    }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected GLRenderer(GObject.CreationData data) : base(data) { }

    ///<summary>Creates a new instance of <c>GLRenderer</c> with the provided properties.</summary>
    ///<param name="constructArguments">Since this is an adapter based on GObject you can pass <c>Property</c> structs to set things like events here. See the remarks section for an example.</param>
    ///<remarks>
    ///<example>
    ///<code language="c#">
    /// var element = GLRenderer.NewWithProperties(new Property[]{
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
    public static GLRenderer NewWithProperties(GObject.ConstructArgument[] constructArguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), constructArguments);
        return CreateInstance(ptr);
    }

    /// <summary>Constructs a <see cref="GLRenderer"/> from an unmanaged pointer.</summary>
    /// <param name="ptr">The native pointer.</param>
    /// <param name="ownsHandle">Whether to own the native memory.</param>
    public static new GLRenderer NewFromPointer(nint ptr, bool ownsHandle)
        => GObject.Internal.InstanceWrapper.WrapHandle<GLRenderer>(ptr, ownsHandle);

    ///<summary>Creates a new `GskGLRenderer`.</summary>
    public static GLRenderer New()
    {
        var ptr = Gsk.Internal.GLRenderer.New();
        return CreateInstance(ptr);
    }

    /// <summary>
    /// AddToggleRef must come before Unref. The toggle ref holds its own reference, so releasing
    /// the one from construction cannot free the object.
    /// </summary>
    private static GLRenderer CreateInstance(nint ptr)
    {
        var newObject = new GLRenderer(new Gsk.Internal.GLRendererHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        GObject.Internal.Object.Unref(ptr);
        return newObject;
    }

    /// <summary>
    /// AddToggleRef needs the managed object, which only exists after the base constructor gets
    /// this data. That is why it and the Unref run in Setup.
    /// </summary>
    private static GObject.CreationData CreateLegacy(GObject.ConstructArgument[] arguments)
    {
        var ptr = GObject.Internal.Object.NewWithProperties(GetGType(), arguments);
        var handle = new Gsk.Internal.GLRendererHandle(ptr);

        return new GObject.CreationData
        {
            Handle = handle,
            Setup = obj =>
            {
                // Keep the order: toggle ref first, then drop the construction reference.
                GObject.Internal.InstanceCache.AddToggleRef(obj);
                GObject.Internal.Object.Unref(obj.Handle.DangerousGetHandle());
            }
        };
    }

    ///<summary>Gets the type information for the <c>GLRenderer</c> class</summary>
    public static new GObject.Type GetGType() => (GObject.Type) Gsk.Internal.GLRenderer.GetGType();

    /// <summary>
    /// No Unref follows the toggle ref here, unlike CreateInstance, so the incoming handle's
    /// reference is retained.
    /// </summary>
    static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
    {
        var newObject = new GLRenderer(new Gsk.Internal.GLRendererHandle(handle));
        GObject.Internal.InstanceCache.AddToggleRef(newObject);
        return newObject;
    }
}
