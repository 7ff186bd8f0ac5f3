// Stand-in for the namespaces Elverio.ResourcesModule and com.rallaza.ToolKit (their libraries are not available here).
// A namespace with no type is not written to the assembly, so each holds one internal placeholder
// class to let `using` find it from another assembly.

namespace Elverio.ResourcesModule
{
    internal static class Placeholder
    {
    }
}

namespace com.rallaza.ToolKit
{
    internal static class Placeholder
    {
    }
}
