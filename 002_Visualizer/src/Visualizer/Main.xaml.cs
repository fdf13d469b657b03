/*
 * Hosts the document viewer as a visual plugin. The constructor sets culture, theme and exception
 * handling and shows an empty view. Initialize builds a document view model from the host's API
 * objects, and LoadFile and Clear open and release files through that model. Initialize must run
 * before the signature queries, because it alone creates the model worker they delegate to.
 * Signature adapts a SignatureDisplayParams object to the ISignature interface given to the host.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.Themes;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Signatures;
using Proxy.Net;
using Color = System.Windows.Media.Color;
using ColorScheme = Welletec.Pilot.Theme.ColorScheme.ColorScheme;

namespace Visualizer
{
    [Plugin]
    [VisualPlugin]
    [Proxy.Net.CrossPlatform.NeedsManagedWrapper(typeof(ExternalViewerWrapper))]
    public partial class Plugin : Proxy.Net.WPF.VisualPlugin, IViewerControl
    {       
        /// <summary>
        /// This field is static, so the dialog service of the last constructed plugin, and the
        /// parent window set on it, is the one every instance uses.
        /// </summary>
        private static ExceptionDialog.IDialogService _dialogService;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;  
        private readonly IExternalViewerModelFactory _factory;      
        IExternalViewerModel _viewModel;     
        /// <summary>
        /// Set by ShowEmpty; it makes Initialize replace the empty view model with a document view.
        /// </summary>
        bool _wasEmpty;
        private IModelWorker _modelWorker;

        public Plugin()
        {

            //Использование цветовой схемы технологического документооборота
            ColorScheme.Initialize(Color.FromArgb(255, 83, 184, 114), ThemeNames.Classic);

            //Инициализация сериализатора настроек раскладки
            LayoutSerializer.SetApplicationSettingsSerializer(new SettingsSerializer(new SettingsStoreFactory(null), new List<Type>(), "LoodsmanExternalViewer"));

            _dialogService = new ExceptionDialog.DialogService();
            // Russian culture is applied both to the calling thread and to the control's
            // dispatcher thread, in case the two differ.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru");
            Dispatcher.Thread.CurrentCulture = new System.Globalization.CultureInfo("ru");
            Dispatcher.Thread.CurrentUICulture = new System.Globalization.CultureInfo("ru");
            Dispatcher.UnhandledException += ShowException;
            // Released while the control is out of the tree, and taken again when it comes back.
            Unloaded += (sender, args) => Dispatcher.UnhandledException -= ShowException;
            Loaded += (sender, args) =>
            {
                // Removing before adding keeps exactly one subscription when Loaded fires more
                // than once or without a prior Unloaded.
                Dispatcher.UnhandledException -= ShowException;
                Dispatcher.UnhandledException += ShowException;
            };
            _factory = new ExternalViewerModelFactory();                                    

            InitializeComponent();
            _dispatcher = Dispatcher;

            ShowEmpty();
        }

        public void Initialize(ILoodsmanApi loodsmanApi, IUserExternal user, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, Tools.LoodsmanPreviewType type)
        {
            _modelWorker = new ModelWorker(user, loodsmanApi, _dispatcher);
            // A DataContext that already holds a document view model is reused. A fresh one is
            // built when none is set or when the empty view is showing.
            _viewModel = DataContext as IExternalViewerModel;
            if (_viewModel == null || _wasEmpty)
            {    
                _viewModel = _factory.GetDocumentView(_modelWorker, fullScreenDataAdapterHolder, type);
                DataContext = _viewModel;  
            }        
            // Exception dialogs take the host window, read from the model worker's handler, as
            // their parent.
            _dialogService.SetParentWindow(new IntPtr(_modelWorker.LoodsmanHandler.GetWindowHandle()));                   
        }

        public void LoadFile(string fileName, bool readOnly)
        {
            var context = DataContext as IExternalViewerModel;
            if (context != null)
            {
                // Each opened file hooks the model's SaveTabSizes event so the preview control
                // stores its sizes when the model asks; Clear removes the hook.
                context.SaveTabSizes += SaveSize;
                context.OpenFile(fileName, readOnly);
            }
        }
        
        public void Clear()
        {
            var context = DataContext as IExternalViewerModel;
            if (context != null)
            {
                context.SaveTabSizes -= SaveSize;
            }

            // Clears the model, then stores the preview sizes directly, since the event hook was
            // just removed.
            _viewModel.Clear();
            documentPreview.SaveSize();
        }

        private void SaveSize(object sender, EventArgs e)
        {
            documentPreview.SaveSize();
        }

        public int GetSignatureCount()
        {
            return _modelWorker.GetSignatureCount();
        }

        public ISignature GetSignature(int index)
        {
            return _modelWorker.GetSignature(index);
        }    

        private void ShowEmpty()
        {
            _wasEmpty = true;
            // Keeps a normal view model already held in DataContext; otherwise installs the empty
            // view from the factory.
            _viewModel = DataContext as ExternalViewerNormalModel;
            if (_viewModel != null)
            {
                return; 
            }

            _viewModel = _factory.GetEmptyDocumentView();
            DataContext = _viewModel;
        }            

        private void ShowException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _dialogService.ShowException(e);
        }
    }

    /// <summary>
    /// Read-only, serializable view of one SignatureDisplayParams; each property reads the wrapped
    /// object on every call.
    /// </summary>
    [Serializable]
    internal  sealed class Signature : ISignature
    {
        private readonly SignatureDisplayParams _signatureDisplayParam;
        
        public Signature(SignatureDisplayParams signatureDisplayParam)
        {
            _signatureDisplayParam = signatureDisplayParam;
        }

        public string Fio
        {
            get { return _signatureDisplayParam.RequestedSigner; }
        }

        public string Role
        {
            get { return _signatureDisplayParam.Role; }
        }
        public bool IsSigned
        {
            get { return _signatureDisplayParam.IsSigned; }
        }
        public bool HaveSignDate
        {
            get { return _signatureDisplayParam.SignDate != null; }
        }
        public DateTime SignDate
        {
            get
            {
                DateTime signedTime;
                // An unparseable date yields DateTime.MinValue instead of throwing, so
                // HaveSignDate can be true while SignDate is that minimum.
                return DateTime.TryParse(_signatureDisplayParam.SignDate, out signedTime) ? signedTime : DateTime.MinValue;
            }
        }

        public bool IsValid
        {
            get { return _signatureDisplayParam.IsValid; }
        }
        /// <summary>
        /// Maps to CanUserSign, whether the current user may sign this entry.
        /// </summary>
        public bool IsMine
        {
            get { return _signatureDisplayParam.CanUserSign; }
        }
    }
}
