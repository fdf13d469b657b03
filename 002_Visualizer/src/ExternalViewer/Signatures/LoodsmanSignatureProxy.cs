/*
 * Decides whether the current user may sign and which signer name to display. Permission compares
 * an id against the definition's SpotId or the display params' SignerId; the id is derived from
 * the user's login with Utils.LoginToGuid and recomputed on each call. The displayed name comes
 * from the certificate, the definition's RequestedSigner, or both, as chosen by the TShowSignMode
 * fixed at construction.
 */
using System.Collections.ObjectModel;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Visualizer;
using Visualizer.Tools;
using Utils = Visualizer.Tools.Utils;

namespace ExternalViewer.Signatures
{
    class LoodsmanSignatureProxy : ISignatureProxy
    {
        private readonly IUser _user;
        private readonly TShowSignMode _displaySignatureMode;

        public LoodsmanSignatureProxy(IUser user, TShowSignMode displaySignatureMode)
        {
            _user = user;
            _displaySignatureMode = displaySignatureMode;
        }

        #region Implementation of SignatureProxy

        /// <summary>
        /// Метод возвращает признак возможности подписи для определения.
        /// </summary>
        /// <param name="sd">определение</param>
        /// <returns>true - подписать возможно, false - нет возможности</returns>
        public bool CanSign(XpsSignatureDefinition sd)
        {
            var id = Utils.LoginToGuid(_user.GetLogin());
            // SpotId is a nullable Guid, so a definition without one never matches and the result
            // is false.
            return id.Equals(sd.SpotId);
        }

        public bool CanSign(SignatureDisplayParams signatureDisplayParam)
        {
            var id = Utils.LoginToGuid(_user.GetLogin());
            // All four conditions must hold: matching signer id, CanUserSign, IsChecked and not
            // yet signed. An entry with a matching id that is already signed gives false.
            return id.Equals(signatureDisplayParam.SignerId) && signatureDisplayParam.CanUserSign && signatureDisplayParam.IsChecked && !signatureDisplayParam.IsSigned;
        }

        /// <summary>
        /// Метод для определения ФИО пользователя, которому компонент разрешил выполнить операцию подписи
        /// </summary>
        /// <param name="signatureDefinition">определение</param>
        /// <returns>ФИО пользователя</returns>
        public string GetPersonTitleForDefinition(XpsSignatureDefinition signatureDefinition)
        {
            return signatureDefinition.RequestedSigner ?? LocalizationResources.UnknownAuthor;
        }

        /// <summary>
        /// Метод для определения ФИО пользователя для подписи
        /// </summary>
        /// <param name="xpsSignatureDefinition">определение(если NULL, то нет определения и всегда из сертификата)</param>
        /// <param name="signerName">имя (из сертификата)</param>
        /// <param name="position">должность</param>
        /// <returns>ФИО</returns>
        public string GetPersonTitleForSignature(XpsSignatureDefinition xpsSignatureDefinition, string signerName,
            string position)
        {
            // Without a definition, or without its SpotId, the certificate name is used whatever
            // the mode.
            if (xpsSignatureDefinition == null || !xpsSignatureDefinition.SpotId.HasValue)
            {
                return signerName;
            }

            switch (_displaySignatureMode)
            {
                case TShowSignMode.ssumFromCertificate:
                {
                    return signerName;
                }
                case TShowSignMode.ssumFromDefinition:
                {
                    return GetPersonTitleForDefinition(xpsSignatureDefinition);
                }
                case TShowSignMode.ssumCompareName:
                {
                    string definitionSignerName = GetPersonTitleForDefinition(xpsSignatureDefinition);
                    // Names are compared after trimming and case-sensitively. "A " against "A"
                    // returns signerName, and "A" against "B" returns "A за B".
                    if (signerName.Trim().Equals(definitionSignerName.Trim()))
                    {
                        return signerName;
                    }
                    return signerName + " за " + definitionSignerName;
                }
                // Any other mode value falls back to the certificate name.
                default:
                {
                    return signerName;
                }
            }
        }

        #endregion

        public Collection<SignatureDisplayParams> GetSignableCollection(Collection<SignatureDisplayParams> signatureDisplayParams)
        {
            // No filtering is done: the same collection instance is returned as passed.
            return signatureDisplayParams;
        }
    }
}
