// Stand-in for the host's UI library, namespaces Welletec.Pilot.VisualElements.Tools, .Controls
// and .Dialogs, and for the document comparer, Welletec.Pilot.DocumentComparer and .UI, held in the
// assembly Welletec.Pilot.XpsRender, with the members that the project calls. Plain: nothing is
// drawn or compared; settings are saved to files and restored for real.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.VisualElements.Tools
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyOfPropertyChange<T>(Expression<Func<T>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
            }
        }
    }

    public enum StoreKind
    {
        User
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SerializableSettingAttribute : Attribute
    {
        public SerializableSettingAttribute(StoreKind storeKind)
        {
            StoreKind = storeKind;
        }

        public StoreKind StoreKind { get; private set; }
    }

    public interface ISupportSettingsSerialization
    {
        string UniqueName { get; }
    }

    /// <summary>
    /// Where settings are stored: the given folder, or the user's local application data.
    /// </summary>
    public class SettingsStoreFactory
    {
        public SettingsStoreFactory(string folder)
        {
            Folder = folder ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        public string Folder { get; private set; }
    }

    /// <summary>
    /// Saves the [SerializableSetting] properties of a settings object into a file of the
    /// application's folder named by its UniqueName, and restores them from it.
    /// </summary>
    public class SettingsSerializer
    {
        private readonly string _folder;

        public SettingsSerializer(SettingsStoreFactory storeFactory, List<Type> knownTypes, string applicationName)
        {
            _folder = Path.Combine(storeFactory.Folder, applicationName);
        }

        /// <summary>
        /// The serializer that the application set through LayoutSerializer.
        /// </summary>
        public static SettingsSerializer Current { get; internal set; }

        public void Save(ISupportSettingsSerialization settings)
        {
            Directory.CreateDirectory(_folder);
            new XElement("Settings", GetSettingProperties(settings).Select(property => new XElement(property.Name, property.GetValue(settings, null))))
                .Save(GetFilePath(settings));
        }

        public void Restore(ISupportSettingsSerialization settings)
        {
            var filePath = GetFilePath(settings);
            if (!File.Exists(filePath))
            {
                return;
            }
            var saved = XElement.Load(filePath);
            foreach (var property in GetSettingProperties(settings))
            {
                var value = saved.Element(property.Name);
                if (value != null)
                {
                    property.SetValue(settings, Convert.ChangeType(value.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
            }
        }

        private string GetFilePath(ISupportSettingsSerialization settings)
        {
            return Path.Combine(_folder, settings.UniqueName + ".xml");
        }

        private static IEnumerable<PropertyInfo> GetSettingProperties(ISupportSettingsSerialization settings)
        {
            return settings.GetType().GetProperties().Where(property => property.IsDefined(typeof(SerializableSettingAttribute), true));
        }
    }

    public static class LayoutSerializer
    {
        public static void SetApplicationSettingsSerializer(SettingsSerializer serializer)
        {
            SettingsSerializer.Current = serializer;
        }
    }
}

namespace Welletec.Pilot.VisualElements.Controls
{
    public class ToolbarItem
    {
        public ToolbarItem()
        {
            IsEnabled = true;
        }

        public ToolbarItem(ICommand command)
            : this()
        {
            Command = command;
        }

        public ICommand Command { get; set; }

        public bool IsChecked { get; set; }

        public bool IsEnabled { get; set; }
    }
}

namespace Welletec.Pilot.VisualElements.Dialogs
{
    public class ExceptionDialog : Window
    {
    }

    /// <summary>
    /// Builds what an exception dialog shows; plain: the exception or the message itself.
    /// </summary>
    public class ExceptionDialogViewModelBuilder
    {
        public ExceptionDialogViewModelBuilder(Assembly assembly)
        {
        }

        public ExceptionDialogViewModelBuilder(Type[] exceptionTypes, Assembly assembly)
        {
        }

        public object Exception(Exception exception)
        {
            return exception;
        }

        public object Error(string message, string processName = null, object additionalContent = null)
        {
            return message;
        }
    }
}

namespace Welletec.Pilot.DocumentComparer
{
    public interface IComparableRenderAdapter : IDisposable
    {
        event EventHandler<ZoomChangedDirectionWatcherEventArgs> ZoomChangedSync;

        ScrollViewer ScrollViewer { get; }

        void EnableComparisionMode();

        void DisableComparisionMode();

        void StartComparison(bool isAuto, bool needHideNavigation);

        void EndComparison();

        void RemoveDiffAdorner();
    }

    public interface IDiffAdornerFactory
    {
        int ComparedPageCount { get; }

        IDiffAdornerFactory Init(IDocumentViewer documentViewer);
    }

    public interface IDifferenceDrawer
    {
        void SetFactory(IDiffAdornerFactory factory);

        void Draw(ReadOnlyCollection<DocumentPageView> pageViews, int pageIndex);

        void RemoveDiffAdorners();

        void DrawDifferenceOnVerticalScrollbar(ScrollBar scrollBar, double documentHeight);

        void DrawDifferenceOnHorizontalScrollbar(ScrollBar scrollBar, double documentWidth);
    }

    public interface IDiffrenceDrawerFactory
    {
        IDifferenceDrawer CreateDrawer(AdornerLayer normalLayer, AdornerLayer normalUpperLayer, AdornerLayer upperLayer);
    }

    public interface IPageAnalyser
    {
    }

    public class PageAnalyser : IPageAnalyser
    {
    }

    /// <summary>
    /// Plain: compares nothing and keeps no views in step.
    /// </summary>
    public class CompareWorker
    {
        public CompareWorker(IPageAnalyser pageAnalyser)
        {
        }

        public void Compare(List<IComparableRenderAdapter> documents, BackgroundWorker worker, ExceptionInvoker exceptionInvoker, bool isManual)
        {
        }

        public void SynchronizeScroll(ScrollViewer scrollViewer, List<IComparableRenderAdapter> documents)
        {
        }

        public void SynchronizeZoom(IComparableRenderAdapter source, List<IComparableRenderAdapter> documents, ZoomChangedDirectionWatcherEventArgs e)
        {
        }
    }
}

namespace Welletec.Pilot.DocumentComparer.UI
{
    public class CompareInfoTextBlock : TextBlock
    {
        public void Init()
        {
        }
    }

    public class DifferenceDrawerFactory : IDiffrenceDrawerFactory
    {
        public DifferenceDrawerFactory(bool drawOnScrollBars)
        {
        }

        public IDifferenceDrawer CreateDrawer(AdornerLayer normalLayer, AdornerLayer normalUpperLayer, AdornerLayer upperLayer)
        {
            return new DifferenceDrawer();
        }

        /// <summary>
        /// Plain: draws nothing.
        /// </summary>
        private class DifferenceDrawer : IDifferenceDrawer
        {
            public void SetFactory(IDiffAdornerFactory factory)
            {
            }

            public void Draw(ReadOnlyCollection<DocumentPageView> pageViews, int pageIndex)
            {
            }

            public void RemoveDiffAdorners()
            {
            }

            public void DrawDifferenceOnVerticalScrollbar(ScrollBar scrollBar, double documentHeight)
            {
            }

            public void DrawDifferenceOnHorizontalScrollbar(ScrollBar scrollBar, double documentWidth)
            {
            }
        }
    }
}
