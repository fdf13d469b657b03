// Stand-in for the outside namespaces that the project uses beside the renderer, held in the
// assembly Welletec.Pilot.XpsRender: Welletec.Pilot.Common, .Core, .Theme, .Themes and
// .Theme.ColorScheme, and Microsoft.Practices.Prism.Commands.DelegateCommand as this code uses it
// (with Hint and Icon), with the members that the project calls. Plain: no theme, icon or colour.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Welletec.Pilot.Themes;
using Welletec.Pilot.XpsRender.Annotations;

namespace Welletec.Pilot.Common
{
    /// <summary>
    /// What the viewer may do with annotations for its user; by default nothing.
    /// </summary>
    public class BaseAnnotationProxy : IAnnotationProxy
    {
        public virtual bool IsEnabled
        {
            get { return false; }
        }

        public virtual string GetUserName()
        {
            return string.Empty;
        }

        public virtual string GetUserMark()
        {
            return string.Empty;
        }

        public virtual Guid GetUserId()
        {
            return Guid.Empty;
        }

        public virtual bool CanUserEdit(int posId)
        {
            return false;
        }

        public virtual bool CanUserEdit(Collection<string> authors)
        {
            return false;
        }

        public virtual bool CanUserEdit(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// The user's mark on annotations: the initials of the full name.
        /// </summary>
        protected string CalcUserMark(string fio)
        {
            var words = (fio ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Concat(words.Select(word => char.ToUpper(word[0])));
        }
    }

    public class EmptyLoadingChanger
    {
    }

    public interface IExceptionListener
    {
    }

    public class ExceptionInvoker
    {
    }

    public static class DispatcherHolder
    {
        public static Dispatcher Dispatcher { get; set; }
    }
}

namespace Welletec.Pilot.Core
{
    public static class FileExtensionHelper
    {
        public static bool IsPdfAlike(string filePath)
        {
            return string.Equals(Path.GetExtension(filePath), ".pdf", StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Welletec.Pilot.Themes
{
    public enum ThemeNames
    {
        Classic,
        LightBlue
    }
}

namespace Welletec.Pilot.Theme
{
    public class Icons
    {
        public static readonly Icons Instance = new Icons();

        public object LeftArrow { get; private set; }

        public object RightArrow { get; private set; }

        public object FullScreenIcon { get; private set; }

        public object FullScreenExitIcon { get; private set; }

        public object CompareMode { get; private set; }

        public object CompareModeAuto { get; private set; }

        public object CompareBrowse { get; private set; }
    }
}

namespace Welletec.Pilot.Theme.ColorScheme
{
    public static class ColorScheme
    {
        public static void Initialize(Color accentColor, ThemeNames theme)
        {
        }
    }
}

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command from two delegates, with the hint and icon that a toolbar shows for it.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public string Hint { get; set; }

        public object Icon { get; set; }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
