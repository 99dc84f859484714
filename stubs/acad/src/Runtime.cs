// Stand-in for the CAD program's API (Autodesk.AutoCAD.*), which can't be had here: only the types
// and members that the plug-ins call, written from their callers. See README, "Stand-ins".
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Marks a method that LISP calls by this name; the host passes the arguments as a ResultBuffer
    /// (null when there are none).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }

    /// <summary>
    /// Marks a method that runs as a command of this name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }
}

// Namespaces that the plug-ins name in using directives but whose types they don't call.
namespace Autodesk.AutoCAD.Customization
{
    internal static class NamespaceInUse { }
}

namespace Autodesk.AutoCAD.Interop
{
    internal static class NamespaceInUse { }
}

namespace Autodesk.AutoCAD.Interop.Common
{
    internal static class NamespaceInUse { }
}
