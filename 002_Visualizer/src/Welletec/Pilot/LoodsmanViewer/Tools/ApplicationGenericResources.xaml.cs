/*
 * Exposes one shared instance of these XAML resources; the private constructor stops others being
 * created.
 */
using System.Windows;

namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public partial class ApplicationGenericResources
    {
        public static ApplicationGenericResources Instance = new ApplicationGenericResources();
        private ApplicationGenericResources()
        {
            InitializeComponent();
        }
    }
}
