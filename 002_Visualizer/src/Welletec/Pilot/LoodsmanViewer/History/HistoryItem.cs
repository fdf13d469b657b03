using System;

namespace Welletec.Pilot.LoodsmanViewer.History
{
    /// <summary>
    /// Plain data holder for one version of a document: when and why it was made, by whom, and its
    /// index in the document's history. Properties, so that the history view can bind to them.
    /// </summary>
    public class HistoryItem
    {
        public DateTime ChangeDate { get; set; }
        public string Reason { get; set; }
        public int Index { get; set; }
        public string UserName { get; set; }
    }
}
