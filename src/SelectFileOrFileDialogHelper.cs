/*
 * Shows a WinForms open-file dialog or folder browser and returns the chosen path, or an empty
 * string when the user closes it without OK.
 */
using System.Windows.Forms;

namespace CommonUtils
{
    public class SelectFileOrFileDialogHelper
    {
        public static string SelectFile(string filter, bool showReadOnly, bool multiselect)
        {
            OpenFileDialog dig = new OpenFileDialog();
            dig.Filter = filter;
            dig.ShowReadOnly = showReadOnly;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            dig.RestoreDirectory = true;
            dig.Multiselect = multiselect;
            if (dig.ShowDialog() == DialogResult.OK)
            {
                // FileName gives only the first file even when several are selected.
                return dig.FileName;
            }
            else
            {
                return "";
            }
        }

        public static string SelectFileDialog(string title)
        {
            FolderBrowserDialog dig = new FolderBrowserDialog();
            dig.Description = title;
            if (dig.ShowDialog() == DialogResult.OK)
            {
                return dig.SelectedPath;
            }
            else
            {
                return "";
            }

        }
    }
}
