/*
 * Prints one XPS document given by command-line arguments, then cleans up and exits. The
 * constructor reads three file paths and calls Print, which copies the document next to the
 * executable, clears its read-only flag and loads it into memory with the deserialized printer
 * settings and barcode label content. The actual job runs on a background STA thread that fixes
 * the XPS, injects the labels and sends it to the printer. After the attempt, whether it succeeded
 * or not, PrintCompleted deletes the temporary copy and both argument files and shuts the
 * application down.
 */
using System;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.PrintService
{
    public partial class App
    {
        /// <summary>
        /// Serializes the whole render-and-send step, so print work that shares this instance never
        /// overlaps.
        /// </summary>
        private readonly object _lockObj = new object();        
        private readonly EventHandler _printCompletedHandler;
        /// <summary>
        /// Starts as the document path from the arguments, but Print overwrites it with the
        /// temporary copy's path, so PrintCompleted deletes the copy rather than the original
        /// document.
        /// </summary>
        private string _fileName;        
        private readonly string _barcode;   
        private readonly string _printTicket;
     
        public App()
        {
            // Index 0 of GetCommandLineArgs is the executable path, so indexes 1 to 3 are the
            // print ticket, barcode and document paths; fewer arguments throw
            // IndexOutOfRangeException here.
            var arguments = Environment.GetCommandLineArgs();            
            _printCompletedHandler += PrintCompleted;
            _fileName = arguments[3];
            _printTicket = arguments[1];
            _barcode = arguments[2];
            Print(_fileName, _printTicket, _barcode);
        }    
      
        /// <summary>
        /// Called from the print thread, so Shutdown is queued through the dispatcher instead of
        /// being run directly on the UI thread.
        /// </summary>
        void PrintCompleted(object sender, EventArgs eventArgs)
        {
            if (File.Exists(_fileName))
            {
                File.Delete(_fileName);
            }
            if (File.Exists(_barcode))
            {
                File.Delete(_barcode);
            }
            if (File.Exists(_printTicket))
            {
                File.Delete(_printTicket);
            }
            Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(Shutdown));
        }
        private void Print(string filePath, string printTicketPath, string barcodeLabelsPath)
        {
            _fileName = CopyFileWithoutFlags(filePath);
            var printerUserSettings = BinarySerializer.ReadFromBinaryFile<PrinterUserSettings>(printTicketPath);
            var barcodeLabels = BinarySerializer.ReadFromBinaryFile<BarcodeLabelContent>(barcodeLabelsPath);
            // The whole file is buffered in memory, so the worker thread does not depend on the
            // file handle that the using blocks close.
            var stream = new MemoryStream();
            using (var fs = new FileStream(_fileName, FileMode.Open))
            {
                fs.CopyTo(stream);
                using (fs)
                {
                    PrintXpsAsync(stream, printerUserSettings, barcodeLabels, _fileName);
                }
            }
        }

        private string CopyFileWithoutFlags(string path)
        {
            string fileName = Path.GetFileName(path);
            // A file of the same name in the working directory is deleted, unless it is the
            // document to print itself.
            if (File.Exists(fileName) && !string.Equals(Path.GetFullPath(fileName), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(fileName);
            }            
            // The copy goes into the executable's folder, with a new GUID appended to the name so
            // that repeated runs never collide; for example, a.xps becomes a.xps followed by the
            // GUID text.
            fileName = Assembly.GetExecutingAssembly().Location.Substring(0, Assembly.GetExecutingAssembly().Location.LastIndexOf("\\")+ 1) + fileName + Guid.NewGuid().ToString();
            File.Copy(path, fileName);
            var attributes = File.GetAttributes(fileName);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                File.SetAttributes(fileName, attributes);
            }
            return fileName;
        }

        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears only the given bits: ReadOnly|Archive with ReadOnly removed leaves Archive.
            return attributes & ~attributesToRemove;
        }

        private void PrintXpsAsync(MemoryStream documentStream, PrinterUserSettings printerUserSettings, BarcodeLabelContent barcodeLabels, string fileName)
        {
            
            // STA is required by the WPF printing objects, and IsBackground lets the process end
            // without waiting for this thread.
            var thread = new Thread(() => PrintXpsDocumentFile(documentStream, printerUserSettings, fileName, barcodeLabels))
                {
                    IsBackground = true,
                    Name = GetType().Name
                };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private string PrintXpsDocumentFile(MemoryStream documentStream, PrinterUserSettings printerUserSettings, string fileName, BarcodeLabelContent barcodeLabels)
        {
            var jobName = string.Empty;
            
            lock (_lockObj)
            {
                try
                {
                    var printSender = new PrintSender();
                    var zeroLine = new Welletec.Pilot.XpsRender.Tools.XpsZeroLineDeleter();
                    // The zero-line fix runs before label injection, so the labels are added to
                    // the corrected stream.
                    var fixedStream = zeroLine.FixZeroLine(documentStream);
                    var labeledStream = XpsTools.InjectBarcodeLabels(fixedStream, barcodeLabels);
                    jobName = printSender.Print(labeledStream, printerUserSettings);
                }
                catch (PrintingCanceledException)
                {
                }
                catch (ThreadAbortException)
                {
                }
                catch (OutOfMemoryException e)
                {
                    MessageBox.Show(e.Message);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }

            }
            // Outside the try block, so cleanup and shutdown happen after a success, a cancel, a
            // swallowed abort or a shown error alike.
            _printCompletedHandler.Invoke(this, EventArgs.Empty);
            return jobName;
        }
    }
}
