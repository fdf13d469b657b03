using System;
using System.Windows;
using System.Windows.Interop;
using Visualizer;
using Visualizer.Tools;

namespace HostExample
{
    /// <summary>
    /// The README's example: does the host's part for the viewer plug-ins. It puts the viewer (or,
    /// with --simplified, the simplified viewer) into a window, joins it to its wrapper as the
    /// plug-in framework would, and opens the XPS file named on the command line, read-only.
    /// Usage: HostExample.exe file.xps [--simplified]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var application = new Application();
            var window = new Window { Title = "HostExample", Width = 1000, Height = 800 };
            bool loaded;
            string lastError;
            if (args.Length > 1 && args[1] == "--simplified")
            {
                var plugin = new SimplifiedVisualier();
                var wrapper = new SimplifiedViewerWrapper { PluginInstance = plugin };
                window.Content = plugin;
                loaded = wrapper.LoadFile(args[0]);
                lastError = wrapper.GetLastError();
            }
            else
            {
                var plugin = new Plugin();
                var wrapper = new ExternalViewerWrapper { PluginInstance = plugin };
                window.Content = plugin;
                loaded = wrapper.Initialize(new HostApi(window), new HostUser()) && wrapper.LoadFile(args[0], true);
                lastError = wrapper.GetLastError();
            }
            if (!loaded)
            {
                MessageBox.Show(lastError, window.Title);
                return 1;
            }
            return application.Run(window);
        }
    }

    /// <summary>
    /// The host's API: the project's EmptyLoodsmanApi, with the host window's handle, which the
    /// viewer needs to own its dialogs.
    /// </summary>
    public class HostApi : EmptyLoodsmanApi, ILoodsmanApi
    {
        private readonly Window _window;

        public HostApi(Window window)
        {
            _window = window;
        }

        public new bool GetWindowHandle(out int windowHandler)
        {
            windowHandler = new WindowInteropHelper(_window).EnsureHandle().ToInt32();
            return true;
        }
    }

    /// <summary>
    /// The host's user: the one signed in to this machine.
    /// </summary>
    public class HostUser : IUserExternal
    {
        public string GetLastError()
        {
            return string.Empty;
        }

        public bool GetLogin(out string login)
        {
            login = Environment.UserName;
            return true;
        }

        public bool GetFio(out string fio)
        {
            fio = Environment.UserName;
            return true;
        }

        public bool GetRole(out string role)
        {
            role = string.Empty;
            return true;
        }
    }
}
