/*
 * Writes a rotated document stream over a destination file, optionally wrapping the write in
 * start, finish and cancel save calls on the given object.
 */
using System;
using System.IO;
using Welletec.Pilot.XpsRender.External;
using Visualizer.Tools;

namespace Visualizer
{
    public class RotatorSaver : IRotationSaver
    {
        private readonly string _destFileName;
        private readonly ILoodsman _loodsman;

        public RotatorSaver(string destFileName, ILoodsman loodsman)
        {
            _loodsman = loodsman;
            _destFileName = destFileName;
        }

        /// <summary>
        /// Without that object, a write error is rethrown to the caller instead of turning into a
        /// cancelled save.
        /// </summary>
        public RotatorSaver(string destFileName)
        {
            _destFileName = destFileName;
        }

        public void SaveRotation(Stream rotatedStream)
        {
            if (_loodsman != null)
                _loodsman.StartSaveFile();

            try
            {
                // FileMode.Create truncates an existing file, so the rotated content replaces it
                // entirely.
                using (var fs = File.Open(_destFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    rotatedStream.CopyTo(fs);
        }

                if (_loodsman !=  null)
                    _loodsman.FinishSaveFile();
            }
            catch (Exception)
            {
                // With the object present, the exception is swallowed after CancelSaveFile, so
                // callers see only the cancellation.
                if (_loodsman != null)
                    _loodsman.CancelSaveFile();
                else
                    throw;
            }
        }
    }
}
