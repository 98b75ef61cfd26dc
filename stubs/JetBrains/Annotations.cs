// Stand-in for JetBrains.Annotations (code-analysis attributes): markers with no effect at run time.
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
