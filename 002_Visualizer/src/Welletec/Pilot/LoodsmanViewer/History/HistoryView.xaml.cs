namespace Welletec.Pilot.LoodsmanViewer.History
{
    /// <summary>
    /// Lists a document's versions (date, user, reason); its DataContext is a HistoryViewModel.
    /// </summary>
    public partial class HistoryView
    {
        public HistoryView()
        {
            InitializeComponent();
        }
    }
}
