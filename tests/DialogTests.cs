/*
 * Drives SelectFileOrFileDialogHelper's file and folder dialogs end to end. Each test arms a
 * one-shot timer before making the blocking call, and the timer fills in or cancels the newest
 * open form. A chosen path comes back as given, and a cancel gives an empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CommonUtils.Tests
{
    /// <summary>
    /// The dialogs are real Windows Forms windows (under Xvfb here); a timer answers each one
    /// through its own controls once it is open.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Must be armed before the dialog call, because that call blocks. A Windows Forms timer
        /// ticks on the UI thread's message loop, which the modal dialog keeps pumping. Stopping
        /// first makes it fire once, and Last() takes the most recently opened form.
        /// </summary>
        static void AnswerNextDialog(Action<Form> answer)
        {
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                answer(Application.OpenForms.Cast<Form>().Last());
            };
            timer.Start();
        }

        static void Click(Form dialog, string button)
        {
            // First throws if no direct child button has exactly this text, so a changed caption
            // fails the test.
            dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        }

        [Fact]
        public void SelectFile_ReturnsTheChosenFile_AndEmptyOnCancel()
        {
            string file = Path.Combine(TestDir.New(), "pick.txt");
            File.WriteAllText(file, "x");

            AnswerNextDialog(dialog =>
            {
                // The file-name box is picked as the combo box whose text is still empty.
                dialog.Controls.OfType<ComboBox>().First(box => box.Text == "").Text = file;
                Click(dialog, "Open");
            });
            Assert.Equal(file, SelectFileOrFileDialogHelper.SelectFile("All|*.*", false, false));

            AnswerNextDialog(dialog => Click(dialog, "Cancel"));
            Assert.Equal("", SelectFileOrFileDialogHelper.SelectFile("All|*.*", false, false));
        }

        [Fact]
        public void SelectFileDialog_ReturnsTheChosenFolder_AndEmptyOnCancel()
        {
            AnswerNextDialog(dialog =>
            {
                TreeView tree = dialog.Controls.OfType<TreeView>().First();
                // Nodes[0] is the tree's top node, and the folder is chosen among its children by
                // the display text "Personal".
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                Click(dialog, "OK");
            });
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), SelectFileOrFileDialogHelper.SelectFileDialog("pick"));

            AnswerNextDialog(dialog => Click(dialog, "Cancel"));
            Assert.Equal("", SelectFileOrFileDialogHelper.SelectFileDialog("pick"));
        }
    }
}
