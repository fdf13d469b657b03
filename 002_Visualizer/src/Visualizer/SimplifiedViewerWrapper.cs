/*
 * Exposes a simplified viewer plugin through calls that report success as a flag. Each method
 * forwards to the plugin and returns true on success. On any exception it stores the message for
 * GetLastError and returns false.
 */
using System;
using System.Windows.Xps.Packaging;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Proxy.Net.WPF.Internal;
using Visualizer;

namespace Visualizer
{
    public class SimplifiedViewerWrapper : VisualPluginWrapper, IExternalSimplifiedViewerApi, IHYCrossPlatformInterface
    {
        private ISimplifiedViewerControl PluginInstance
        {
            // When the plugin is not an ISimplifiedViewerControl the cast gives null, and every
            // forwarding call then fails with a caught NullReferenceException.
            get { return base.PluginInstance as ISimplifiedViewerControl; }
        }

        /// <summary>
        /// Holds the message of the latest failure; successful calls leave it unchanged.
        /// </summary>
        private string _lastError = string.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool LoadFile(string fileName)
        {
            try
            {
                // call 'plugin object' method
                PluginInstance.LoadFile(fileName);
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

        /// <summary>
        /// Forwards under a different name, AddBarcodeLabels on the plugin, passing the same
        /// arguments in the same order.
        /// </summary>
        public bool AddTextBlockAndBarcode(string fileName, string textBlock, string barcode)
        {
            try
            {
                // call 'plugin object' method
                PluginInstance.AddBarcodeLabels(fileName, textBlock, barcode);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }
    }
}
