/*
 * Runs an external program without a window and turns each line it writes to standard output into
 * a ReportProgress event. The caller sets the program and the argument list at construction, then
 * calls Start, which blocks until the output stream ends.
 */
using Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Framework.Win.Objects
{
    public class BackgroundProcess : Process
    {
        public event EventHandler<BackgroundProcessProgressEventArgs> ReportProgress;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Arguments { get; set; }

        public BackgroundProcess(string filename, List<string> arguments = null)
        {
            FileName = filename;
            Arguments = arguments ?? [];
        }

        /// <summary>
        /// Hides Process.Start with new, so this setup only runs when called through a
        /// BackgroundProcess reference; a Process-typed reference calls the base method.
        /// </summary>
        public new void Start()
        {
            StartInfo.UseShellExecute = false;
            StartInfo.RedirectStandardInput = true;
            StartInfo.RedirectStandardOutput = true;
            StartInfo.RedirectStandardError = true;
            StartInfo.CreateNoWindow = true;
            StartInfo.FileName = FileName;
            // Items are joined with single spaces and no quoting, so a list of "a" and "b c"
            // becomes the command line a b c.
            StartInfo.Arguments = string.Join(" ", Arguments);
            base.Start();
            BeginErrorReadLine();

            // Standard error is read asynchronously through ErrorDataReceived, so a tool that writes
            // a lot to it does not fill the pipe.
            while (!StandardOutput.EndOfStream)
            {
                string message = StandardOutput.ReadLine();
                // Each event is raised on the thread that called Start.
                RaiseReportProgress(message);
            }
        }

        private void RaiseReportProgress(string message)
        {
            ReportProgress?.Invoke(this, new BackgroundProcessProgressEventArgs(message));
        }
    }


    public class BackgroundProcessProgressEventArgs : EventArgs
    {
        public string Message { get; set; }

        public BackgroundProcessProgressEventArgs(string message)
        {
            Message = message;
        }
    }
}
