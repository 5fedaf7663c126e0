// Plain stand-in for the outside library's SGP.XUtility.
using System;
using System.Windows.Forms;

namespace SGP.XUtility
{
    public class XThreadAbortException : Exception
    {
    }

    public class XRtlExceptionDialog
    {
        public DialogResult ShowDialog(Exception exception)
        {
            return MessageBox.Show(exception.Message, exception.GetType().Name);
        }
    }
}
