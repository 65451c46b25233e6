// Builds a small scene, parses a transform and a path, replays the scene through a node filter
// that recolours one node, and prints what it reads back.
using System;
using System.Runtime.InteropServices;
using Gdk.Internal;
using Graphene.Internal;
using Gsk;

// A 100 by 100 rectangle at the origin, since Origin is left at zero; it is shared by every colour
// node that NewColorNode makes, and its block is freed only when the top-level statements end.
using var bounds = RectManagedHandle.Create(new RectData { Size = new SizeData { Width = 100, Height = 100 } });

IntPtr NewColorNode(float red, float green, float blue)
{
    // The RGBA block lives only until this local function returns, after the node has been made
    // from it.
    using var rgba = RGBAManagedHandle.Create(new RGBAData { Red = red, Green = green, Blue = blue, Alpha = 1 });
    return Gsk.Internal.ColorNode.New(rgba, bounds);
}

string ColorOf(IntPtr colorNode)
{
    // The colour is copied straight out of the native memory behind the handle that GetColor
    // returns.
    var rgba = Marshal.PtrToStructure<RGBAData>(Gsk.Internal.ColorNode.GetColor(colorNode).DangerousGetHandle());
    return $"rgb({rgba.Red}, {rgba.Green}, {rgba.Blue})";
}

var red = NewColorNode(1, 0, 0);
var green = NewColorNode(0, 1, 0);
// The count passed must match the array, here two children: red, then green.
var container = Gsk.Internal.ContainerNode.New([red, green], 2);
// The container is the first child of the composite and a new blue node the second, joined with
// SourceOverDest.
var composite = new CompositeNode(Gsk.Internal.CompositeNode.New(container, NewColorNode(0, 0, 1), PorterDuff.SourceOverDest));
var scene = new IsolationNode(Gsk.Internal.IsolationNode.New(composite.Handle, Isolation.Background));
Console.WriteLine($"scene: isolations {scene.GetIsolations()}, operator {composite.GetOperator()}");

var renderer = CairoRenderer.New();
Console.WriteLine($"renderer: {renderer.GetType().Name}");

var parsed = Functions.TransformParse("translate(10, 20) rotate(45)", out var transform);
// An invalid handle stands for the identity, so this prints whether the parsed functions reduced
// to no transform at all.
Console.WriteLine($"transform parsed: {parsed}, identity: {transform!.Handle.IsInvalid}");
Console.WriteLine($"path parsed: {Functions.PathParse("M 0 0 L 100 0 L 100 100 Z") != null}");

using var replay = RenderReplay.New();
var yellow = NewColorNode(1, 1, 0);
// Only the node whose pointer equals green is swapped for the yellow node; every other node is
// handed to r.Default.
replay.SetNodeFilter((r, node) => node.Handle == green ? new RenderNode(yellow) : r.Default(node)!);
var replayed = new IsolationNode(replay.FilterNode(scene)!.Handle);
// The replayed scene is unwrapped in the order it was built: isolation, then composite, then the
// container as the composite's child.
var replayedContainer = new CompositeNode(replayed.GetChild().Handle).GetChild().Handle;
Console.WriteLine($"replayed scene is a new node: {replayed.Handle != scene.Handle}");
// The children are read back one by one, and the green-to-yellow swap shows in the second child's
// colour.
for (var i = 0u; i < Gsk.Internal.ContainerNode.GetNChildren(replayedContainer); i++)
    Console.WriteLine($"replayed colour {i}: {ColorOf(Gsk.Internal.ContainerNode.GetChild(replayedContainer, i))}");
