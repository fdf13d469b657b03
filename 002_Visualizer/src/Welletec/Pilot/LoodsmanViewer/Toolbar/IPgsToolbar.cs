/*
 * Toolbar built from a preview model and a full-screen flag, refreshed by Update, raising a
 * full-screen toggle event.
 */
using System;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer
{
    public interface IPgsToolbar
    {
        event EventHandler OnToggleFullscreenMode;

        void Create(XpsPreviewModel xpsPreviewModel, bool isFullScreen);

        void Update();
    }
}
