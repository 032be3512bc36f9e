/*
 * Shows modal message boxes for info, warnings, errors and questions, and appends exception
 * details to a log file with one file per day. HandleError combines the two: it shows the caller's
 * text plus the outer exception's message, then logs the whole exception chain.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PMPro.OutlookPluginDesktop.Classes
{
    public static class Logger
    {
        /// <summary>
        /// A null or empty title is replaced by a fixed default; every Show method below follows
        /// the same rule.
        /// </summary>
        public static void ShowInfo(string msg, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? "Information" : title;
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        public static void ShowWarning(string msg, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? "Warning" : title;
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public static void ShowError(string msg, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? "Error" : title;
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Returns the button the user pressed, so callers can branch on DialogResult.Yes or
        /// DialogResult.No.
        /// </summary>
        public static DialogResult ShowQuestionYesNo(string msg, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? "Question" : title;
            DialogResult result = MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result;
        }
        public static DialogResult ShowQuestionYesNoCancel(string msg, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? "Question" : title;
            DialogResult result = MessageBox.Show(msg, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return result;
        }
        /// <summary>
        /// The dialog is modal, so LogException runs only after the user dismisses it. Only the
        /// outer exception's message goes into the dialog; inner exceptions appear only in the log.
        /// </summary>
        public static void HandleError(Exception ex, string msg)
        {
            msg = string.IsNullOrEmpty(msg) ? "Error encountered." : msg;
            msg += Environment.NewLine + "Error: " + ex.Message;
            ShowError(msg);
            LogException(ex);
        }
        public static void LogException(Exception exception)
        {
            StringBuilder err = new StringBuilder();

            DateTime dt = DateTime.Now;
            // The header uses the current culture's short date and time formats, while the file
            // name below uses the invariant format.
            err.Append("Error Occurred:").AppendLine(dt.ToShortDateString() + " - " + dt.ToShortTimeString());
            Exception ex;
            // Walks from the outer exception through each InnerException, writing one block per
            // exception. For an exception with a single inner exception, two blocks are written. A
            // do-while runs at least once, so the argument must not be null.
            do
            {
                err.AppendLine("==========Exception=========");
                err.Append("  Type: ").AppendLine(exception.GetType().Name);
                err.Append("  Message: ").AppendLine(exception.Message);
                err.Append("  StackTrace: ").AppendLine(exception.StackTrace);
                foreach(var key in exception.Data.Keys)
                {
                    err.AppendLine(key.ToString() + ": " + exception.Data[key].ToString());
                }
                err.AppendLine("===========END==============");
                ex = exception.InnerException;
                exception = ex;
            } while (ex != null);

            string path = "C:\\Temp\\PMProOutlookAddInLogs";
            // The invariant yyyy-MM-dd name puts every entry from one local calendar day into the
            // same file.
            var fileName = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".log";
            string fullpath = Path.Combine(path, fileName);
            // CreateDirectory does nothing when the folder already exists. It has to run before
            // AppendAllText, which creates the file but not its folder.
            Directory.CreateDirectory(path);

            File.AppendAllText(fullpath, err.ToString());
        }
    }
}
