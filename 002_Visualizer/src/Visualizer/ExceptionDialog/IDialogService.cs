/*
 * Contract for unhandled-exception and error dialogs; SetParentWindow supplies the native handle
 * that owns them.
 */
using System;
using System.Windows.Threading;

namespace Visualizer.ExceptionDialog
{
    /// <summary>
    /// Интерфейс для диалоговых окон
    /// </summary>
    public interface IDialogService
    {
        void ShowException(DispatcherUnhandledExceptionEventArgs exception);

        void ShowError(string message, string processName = null, object additionalContent = null);

        void SetParentWindow(IntPtr windowHandle);
    }
}
