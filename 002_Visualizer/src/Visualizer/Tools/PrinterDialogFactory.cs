/*
 * Builds the base print dialog, merges the shared application resources into it and makes the
 * native window handle from construction its owner.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender.Printer;

namespace Visualizer.Tools
{
    public class PrinterDialogFactory : UsualPrintDialogFactory
    {
        private readonly IntPtr _windowHandle;

        public PrinterDialogFactory(IntPtr windowHandle)
        {
            _windowHandle = windowHandle;
        }

        public override Window CreateView(IXpsPrintable xpsPrintable)
        {
            var printerDialog = base.CreateView(xpsPrintable);
            printerDialog.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
            var wih = new WindowInteropHelper(printerDialog);
            // WindowInteropHelper lets a WPF window take a Win32 handle as its owner, which keeps
            // the dialog above that window.
            wih.Owner = _windowHandle;

            return printerDialog;
        }
    }
}
