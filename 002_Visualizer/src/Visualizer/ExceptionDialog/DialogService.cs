/*
 * Shows error dialogs owned by the native window handle stored by SetParentWindow; before that
 * call the owner is IntPtr.Zero. ShowException marks the dispatcher exception handled and then
 * does one of three things: drops it, sends an IOException's message to ShowError, or shows the
 * full exception dialog.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Welletec.Pilot.VisualElements.Dialogs;

namespace Visualizer.ExceptionDialog
{
    class DialogService : IDialogService
    {
        private IntPtr _windowHandle;

        public void ShowException(DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;

            var exc = e.Exception;
            // Exceptions whose message or inner message contains "URI" (case-sensitive) are
            // dropped silently, having already been marked handled.
            if (exc.Message.Contains("URI") || (exc.InnerException != null && exc.InnerException.Message.Contains("URI")))
            {
                return;
            }

            if (exc is IOException)
            {
                ShowError(exc.Message);
                return;
            }
                
            var asm = Assembly.GetExecutingAssembly();
            var context = new ExceptionDialogViewModelBuilder(asm).Exception(exc);

            var dlg = new Welletec.Pilot.VisualElements.Dialogs.ExceptionDialog();
            dlg.DataContext = context;
            var wih = new WindowInteropHelper(dlg);
            wih.Owner = _windowHandle;

            dlg.ShowDialog();
        }

        public void ShowError(string message, string processName = null, object additionalContent = null)
        {
            // Any failure while building or showing the dialog is swallowed, so the error dialog
            // cannot raise a second error.
            try
            {
                // GetEntryAssembly returns null when the entry point is unmanaged, hence the
                // fallback to the calling assembly.
                var asm = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
                var context = new ExceptionDialogViewModelBuilder(new[] { typeof(Exception) }, asm).Error(message, processName, additionalContent: additionalContent);

                var dlg = new Welletec.Pilot.VisualElements.Dialogs.ExceptionDialog { DataContext = context };
                var wih = new WindowInteropHelper(dlg);
                wih.Owner = _windowHandle;

                dlg.ShowDialog();
            }
            catch
            {
            }
        }

        public void SetParentWindow(IntPtr windowHandle)
        {
            _windowHandle = windowHandle;
        }
    }
}
