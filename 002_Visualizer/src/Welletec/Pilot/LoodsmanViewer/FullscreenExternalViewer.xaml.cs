using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    /// <summary>
    /// Full-screen window over the host's documents: the master viewer, and beside it the slave
    /// viewer, shown while comparing. It hands its adapter to both viewers' models.
    /// </summary>
    public partial class FullscreenExternalViewer : IFullScreenDataAdapterHolder
    {
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;

        public FullscreenExternalViewer(IFullScreenDataAdapter fullScreenDataAdapter)
        {
            _fullScreenDataAdapter = fullScreenDataAdapter;
            InitializeComponent();
            DataContext = new FullscreenExternalViewerModel(this, masterViewer, slaveViewer, this);
        }

        public IFullScreenDataAdapter GetFullScreenDataAdapter()
        {
            return _fullScreenDataAdapter;
        }
    }
}
