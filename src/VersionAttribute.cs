using System;

namespace Gsk;

///<summary>The GTK version that first has the marked API.</summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class VersionAttribute : Attribute
{
    public VersionAttribute(string version)
    {
        this.Version = version;
    }

    public string Version
    {
        get;
    }
}
