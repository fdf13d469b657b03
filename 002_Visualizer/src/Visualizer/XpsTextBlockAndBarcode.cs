/*
 * Edits the barcode and text labels of an XPS file without a viewer: it adds them, merges them
 * from another file or updates them. Each operation is a library call whose exception becomes a
 * false return, with the message kept for GetLastError.
 */
using System;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;

namespace Visualizer
{
    [Plugin]
    public class XpsTextBlockAndBarcode : NonVisualPlugin, IXpsTextBlockAndBarcode, IHYCrossPlatformInterface
    {
        /// <summary>
        /// Kept across calls and replaced only by the next failure.
        /// </summary>
        private string _lastError = string.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool AddTextBlockAndBarcode(string filePath, string textLabelConfiguration, string barcode)
        {
            try
            {
                var modifier = new LoodsmanBarcodeLabelsModifier(filePath);
                var xBarcode = XpsTools.TryParseXml(barcode);
                // The barcode is written only when parsing yields an element; otherwise it is
                // skipped and the call can still return true.
                if (xBarcode != null)
                {
                    var barcodeForXps = XpsWriter.GetBarcode(xBarcode, xBarcode.Value);
                    modifier.SaveBarcode(barcodeForXps);
                }
                // Labels are written independently of the barcode, so either can be added alone;
                // null or empty labels are skipped.
                if (!String.IsNullOrEmpty(textLabelConfiguration))
                {
                    modifier.SaveLabels(textLabelConfiguration);
                }
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool MergeTextBlockAndBarcode(string sourceXpsFileName, string destXpsFileName)
        {
            try
            {
                IsolatedMerger.MergeTextBlockAndBarcode(sourceXpsFileName, destXpsFileName);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
                }
        }

        public bool UpdateTextBlockAndBarcode(string filePath, string textLabelsDescription, string barcodeTextDescription)
        {
            try
            {
                var modifier = new LoodsmanBarcodeLabelsModifier(filePath);
                modifier.Update(textLabelsDescription, barcodeTextDescription);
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
