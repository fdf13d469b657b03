/*
 * Plain user view: login, Fio and role as strings.
 */
namespace Visualizer.Tools
{
    public interface IUser
    {
        string GetLogin();
        
        string GetFio();
        
        string GetRole();
    }
}
