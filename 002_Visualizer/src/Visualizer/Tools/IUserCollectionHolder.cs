/*
 * Gives index-based read access to a set of users plus their count.
 */
namespace Visualizer.Tools
{
    public interface IUserCollectionHolder
    {
        int GetCount();
        IUser GetUser(int index);
    }
}
