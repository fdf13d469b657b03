// Stand-in for the host's plug-in framework (assembly Proxy.Net): the control that visual plug-ins
// derive from and the wrapper that the host joins to a plug-in instance. Plain.
using System.Windows.Controls;

namespace Proxy.Net.WPF
{
    public class VisualPlugin : UserControl
    {
    }
}

namespace Proxy.Net.WPF.Internal
{
    public class VisualPluginWrapper
    {
        /// <summary>
        /// The plug-in control that the host created for this wrapper.
        /// </summary>
        public object PluginInstance { get; set; }
    }
}
