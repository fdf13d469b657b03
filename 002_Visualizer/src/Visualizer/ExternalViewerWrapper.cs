/*
 * Exposes a loaded viewer plugin through calls that report success as a flag. Each public method
 * forwards to the plugin and returns true when the call succeeds. On any exception it returns
 * false and keeps the exception message for GetLastError. Out values get a default on failure, so
 * callers must check the returned flag before using them.
 */
using System;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.LoodsmanViewer.Signatures;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Proxy.Net.WPF.Internal;
using Visualizer;
using Visualizer.Tools;

namespace Visualizer
{
    public class ExternalViewerWrapper : VisualPluginWrapper, IExternalViewerApi, IHYCrossPlatformInterface
    {
        /// <summary>
        /// The as cast yields null when the plugin does not implement IViewerControl, so every
        /// forwarding method then fails with a NullReferenceException, which is caught and reported
        /// as a false return.
        /// </summary>
        private IViewerControl PluginInstance
        {
            get { return base.PluginInstance as IViewerControl; }
        }

        /// <summary>
        /// Only a failure overwrites this, and nothing clears it, so after a failure followed by
        /// successes it still holds the old message.
        /// </summary>
        private string _lastError = string.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool Initialize(ILoodsmanApi handler, IUserExternal user)
        {
            try
            {
                // call 'plugin object' method
                PluginInstance.Initialize(handler, user, null, LoodsmanPreviewType.NormalPreview);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool LoadFile(string fileName, bool readOnly)
        {
            try
            {
                // call 'plugin object' method
                PluginInstance.LoadFile(fileName, readOnly);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool Clear()
        {
            try
            {
                // call 'plugin object' method
                PluginInstance.Clear();
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool GetSignatureCount(out int res)
        {
            try
            {
                // call 'plugin object' method
                res = PluginInstance.GetSignatureCount();
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                // The out parameter must be assigned on every path; 0 here does not mean the
                // document has no signatures, and the false return marks it as invalid.
                res = 0;
                return false;
            }
        }

        public bool GetSignature(int index, out ISignature res)
        {
            try
            {
                // call 'plugin object' method
                res = PluginInstance.GetSignature(index);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                res = null;
                return false;
            }
        }
    }
}
