/*
 * Plain data holder: a title and a read-only flag.
 */
namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public class FileItem
    {
        public string Title;
        public bool IsReadOnly;
    }
}
