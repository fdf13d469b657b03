namespace Visualizer.Tools
{
    /// <summary>
    /// Typed view of a host user; a false result from the host becomes a LoodsmanException.
    /// </summary>
    public class UserAdapter : IUser
    {
        private readonly IUserExternal _user;

        /// <summary>
        /// Takes the host API as ModelWorker hands it; the user's own calls report their errors.
        /// </summary>
        public UserAdapter(IUserExternal user, ILoodsmanApi loodsmanApi)
        {
            _user = user;
        }

        public string GetLogin()
        {
            string login;
            LoodsmanAdapter.ApiCheck(_user.GetLogin(out login), _user);

            return login;
        }

        public string GetFio()
        {
            string fio;
            LoodsmanAdapter.ApiCheck(_user.GetFio(out fio), _user);

            return fio;
        }

        public string GetRole()
        {
            string role;
            LoodsmanAdapter.ApiCheck(_user.GetRole(out role), _user);

            return role;
        }
    }

    /// <summary>
    /// The host's users for signature requests, each handed out as a UserAdapter.
    /// </summary>
    public class UserCollectionHolder : IUserCollectionHolder
    {
        private readonly IUserCollectionHolderExternal _userCollectionHolder;
        private readonly ILoodsmanApi _loodsmanApi;

        public UserCollectionHolder(IUserCollectionHolderExternal userCollectionHolder, ILoodsmanApi loodsmanApi)
        {
            _userCollectionHolder = userCollectionHolder;
            _loodsmanApi = loodsmanApi;
        }

        public int GetCount()
        {
            int count;
            LoodsmanAdapter.ApiCheck(_userCollectionHolder.GetCount(out count), _userCollectionHolder);

            return count;
        }

        public IUser GetUser(int index)
        {
            IUserExternal user;
            LoodsmanAdapter.ApiCheck(_userCollectionHolder.GetUser(index, out user), _userCollectionHolder);

            return new UserAdapter(user, _loodsmanApi);
        }
    }
}
