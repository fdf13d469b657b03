/*
 * Per-user setting holding the selected tab index, stored under a fixed unique name, with no
 * default values supplied.
 */
using Welletec.Pilot.VisualElements.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    internal class FullscreenXpsPreviewSettings : ISupportSettingsSerialization
    {
        [SerializableSetting(StoreKind.User)]
        public int SelectedTabIndex { get; set; }

        public string UniqueName
        {
            get { return "FullscreenXpsPreviewSettings"; }
        }

        public void FillDefaultValues(System.Collections.Generic.Dictionary<string, object> defaultValuesByName)
        {
        }
    }
}
