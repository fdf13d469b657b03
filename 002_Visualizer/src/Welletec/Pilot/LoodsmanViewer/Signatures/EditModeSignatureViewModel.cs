using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Signatures;

namespace Welletec.Pilot.LoodsmanViewer.Signatures
{
    /// <summary>
    /// View model for edit mode that reports no signatures and loads nothing.
    /// </summary>
    class EditModeSignatureViewModel : SignatureViewModel
    {
        #region Init

        public EditModeSignatureViewModel() : base(new SignatureHandler(), new EmptyLoadingChanger(), XpsRenderType.RenderType)
        {
        }

        #endregion

        public override void Load(System.IO.Stream stream)
        {
        }

        public override bool HasSignatures
        {
            get { return false; }
        }
    }
}
