/*
 * Preferences dialog whose save button persists the application settings and closes with a true
 * DialogResult, which MainWindow reads together with the AutoHiden checkbox. Hyperlinks start a
 * process with their target URI.
 */
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;

namespace ZoteroAddin
{
    /// <summary>
    /// PrefsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrefsWindow : Window
    {
        public PrefsWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.Save();
            this.DialogResult = true;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var l = (Hyperlink)sender;
            Process.Start(new ProcessStartInfo(l.NavigateUri.ToString()));
        }
    }
}
