namespace Welletec.Pilot.PrintService
{
    /// <summary>
    /// The start window, shown while App prints; App shuts the program down when printing ends.
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
