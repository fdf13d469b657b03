/*
 * A chat manager whose members do nothing. IsEnabled is always false, InitAnnotations and
 * SaveEditedMessage have empty bodies, and AnnotationsChatModels stays an empty list unless a
 * caller adds to it. The status helper is one DefaultAnnotationStatusHelper made in the
 * constructor and returned on every read. The two event properties are plain settable delegates
 * that this class never invokes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Annotations;
using Welletec.Pilot.XpsRender.Annotations.Chat;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    internal class AnnotationChatManager : IAnnotationChatManager
    {
        private readonly IAnnotationStatusHelper _emptyAnnotationStatusHelper;

        /// <summary>
        /// Neither read nor written inside this class; it holds whatever a caller assigns.
        /// </summary>
        public AnnotationChatModel SelectedAnnotationChatModel { get; set; }

        public EventHandler<ChatAnnotationMessageSendArgs> SaveMessageEvent { get; set; }
        public EventHandler<ChatAnnotationMessageSendArgs> DeleteMessageEvent { get; set; }
        public List<AnnotationChatModel> AnnotationsChatModels { get; private set; }
        
        public void InitAnnotations(IEnumerable<Annotation> annotations)
        {

        }

        public IAnnotationStatusHelper AnnotationStatusHelper
        {
            get { return _emptyAnnotationStatusHelper; }
        }

        public bool IsEnabled
        {
            get { return false; }
        }

        public void SaveEditedMessage()
        {
        }

        #region .ctor

        public AnnotationChatManager()
        {
            AnnotationsChatModels = new List<AnnotationChatModel>();
            _emptyAnnotationStatusHelper = new DefaultAnnotationStatusHelper();
        }

        #endregion
    }
}
