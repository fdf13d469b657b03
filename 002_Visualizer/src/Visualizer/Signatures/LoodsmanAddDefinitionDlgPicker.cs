/*
 * Builds signature definitions from the signer list ILoodsman supplies and hands them to the
 * document-changed listener in one call. Each definition's SpotId comes from the user's login
 * through Utils.LoginToGuid, the same derivation LoodsmanSignatureProxy.CanSign applies to the
 * current user. That shared derivation is what lets a user sign the spot created for them.
 */
using System.Collections.Generic;

using Welletec.Pilot.XpsRender.Signatures;

using ExternalViewer.Signatures;

namespace Visualizer.Signatures
{
    class LoodsmanAddDefinitionDlgPicker : ISignatureDefinitionDlgPicker
    {
        private readonly Tools.ILoodsman _loodsman;
        private readonly IDocumentChangedListener _documentChangedListener;

        public LoodsmanAddDefinitionDlgPicker(Tools.ILoodsman loodsman, IDocumentChangedListener documentChangedListener)
        {
            _loodsman = loodsman;
            _documentChangedListener = documentChangedListener;
        }

        #region Implementation of ISignatureDefinitionDlgPicker

        /// <summary>
        /// Метод для вызова машины состояний для назначения подписи
        /// </summary>
        public void ShowDialog()
        {
            var userHolder = _loodsman.GetUsersForSignatureDefinitions();

            var count = userHolder.GetCount();

            // With no users, the listener is not called at all.
            if (count == 0)
            {
                return;
            }

            var defs = new List<System.Windows.Xps.Packaging.XpsSignatureDefinition>();

            for (int nIndex = 0; nIndex < count; nIndex++)
            {
                defs.Add(GetDefinitionFromUser(userHolder.GetUser(nIndex)));
            }

            _documentChangedListener.OnDefinitionChanged(defs);
        }

        internal System.Windows.Xps.Packaging.XpsSignatureDefinition GetDefinitionFromUser(Tools.IUser user)
        {
            var id = Tools.Utils.LoginToGuid(user.GetLogin());
            var fio = user.GetFio();
            // A null or empty Fio falls back to the login, so RequestedSigner, used as the
            // definition's displayed signer name, gets the login instead; Intent takes the role.
            if (string.IsNullOrEmpty(fio))
            {
                fio = user.GetLogin();
            }

            return new System.Windows.Xps.Packaging.XpsSignatureDefinition
                {
                    Intent = user.GetRole(),
                    SpotId = id,
                    RequestedSigner = fio
                };
        }

        #endregion
    }
}
