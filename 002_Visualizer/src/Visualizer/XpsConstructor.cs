/*
 * Exposes the library's XPS builder as a plugin. Create starts a new document and must come before
 * AddPage and Close, which act on the builder it made; each Create replaces that builder.
 */
using Proxy.Net;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    [Plugin]
    public class XpsConstructor: NonVisualPlugin, IXpsConstructor, IHYCrossPlatformInterface
    {
        private Welletec.Pilot.XpsRender.Tools.XpsConstructor _xpsConstructor;

        public void Create(string fileName)
        {
            _xpsConstructor = new Welletec.Pilot.XpsRender.Tools.XpsConstructor();
            _xpsConstructor.Create(fileName);
        }

        public void AddPage(string image)
        {
            _xpsConstructor.AddPage(image);
        }

        public void Close()
        {
            _xpsConstructor.Close();
        }
    }
}
