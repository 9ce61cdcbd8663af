/*
 * Shows an error in a child dialog. Each constructor loads the controls, then fills the text box
 * from an exception, a missing page's URI, or a message with details. OK closes the dialog with a
 * true result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telririx.SmoothNooz
{
    public partial class ErrorWindow : ChildWindow
    {
        public ErrorWindow(System.Exception e)
        {
            InitializeComponent();

            // A null exception leaves the text box as the markup defines it.
            if (e != null)
            {
                ErrorTextBox.Text = e.Message + System.Environment.NewLine + System.Environment.NewLine + e.StackTrace;
            }
        }

        public ErrorWindow(System.Uri uri)
        {
            InitializeComponent();

            if (uri != null)
            {
                ErrorTextBox.Text = "Page not found: \"" + uri.ToString() + "\"";
            }
        }

        public ErrorWindow(string message, string details)
        {
            InitializeComponent();

            ErrorTextBox.Text = message + System.Environment.NewLine + System.Environment.NewLine + details;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
