/*
 * Answers annotation identity and edit-permission queries for one user. The constructor computes
 * the user id once, from the login with Utils.LoginToGuid, and the mark once, with CalcUserMark.
 * The CanUserEdit overloads check either that id or the read-only flag.
 */
using System;
using System.Collections.ObjectModel;
using Welletec.Pilot.Common;
using Visualizer;
using Visualizer.Tools;
using Utils = Visualizer.Tools.Utils;

namespace ExternalViewer.Annotations
{
    public class LoodsmanAnnotationProxy : BaseAnnotationProxy
    {
        private readonly IUser _user;
        private readonly bool _isReadonly;
        private readonly Guid _userId;
        private readonly string _mark;

        public LoodsmanAnnotationProxy(IUser user, bool isReadonly)
        {
            _user = user;
            _isReadonly = isReadonly;
            _userId = Utils.LoginToGuid(_user.GetLogin());
            var fio = _user.GetFio();
            _mark = CalcUserMark(fio);
        }

        #region Implementation of BaseAnnotationProxy

        public override string GetUserName()
        {
            return _user.GetFio();
        }

        public override string GetUserMark()
        {
            return _mark;
        }

        public override Guid GetUserId()
        {
            return _userId;
        }

        /// <summary>
        /// posId is not used; the answer depends only on the read-only flag given to the
        /// constructor.
        /// </summary>
        public override bool CanUserEdit(int posId)
        {
            return !_isReadonly;
        }

        /// <summary>
        /// The second author entry is read as the author id. Fewer than two entries, or a value
        /// that is not a Guid, gives false; for example, [name, id] is true only when id equals
        /// _userId.
        /// </summary>
        public override bool CanUserEdit(Collection<string> authors)
        {
            if (authors.Count < 2)
            {
                return false;
            }

            Guid id;
            if (!Guid.TryParse(authors[1], out id))
            {
                return false;
            }

            return id.Equals(_userId);
        }

        public override bool CanUserEdit(Guid guid)
        {
            return guid.Equals(_userId);
        }

        /// <summary>
        /// Метод запрещает выделение за пределами страницы (тень для страницы)
        /// </summary>
        public override bool IsEnabled
        {
            get { return true; }
        }
        #endregion
    }
}
