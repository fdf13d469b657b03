// Stand-in for the host's plug-in framework (assembly Proxy.Net): the attributes by which the host
// finds plug-ins and the non-visual plug-in base. Plain: nothing is registered or loaded here.
using System;

namespace Proxy.Net
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class VisualPluginAttribute : Attribute
    {
    }

    public abstract class NonVisualPlugin
    {
    }
}

namespace Proxy.Net.CrossPlatform
{
    public interface IHYCrossPlatformInterface
    {
    }

    /// <summary>
    /// Names the wrapper class through which the host calls a visual plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NeedsManagedWrapperAttribute : Attribute
    {
        public NeedsManagedWrapperAttribute(Type wrapperType)
        {
            WrapperType = wrapperType;
        }

        public Type WrapperType { get; private set; }
    }
}
