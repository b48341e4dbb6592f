/*
 * Dialog that closes with a true DialogResult from either its button or a double-click on the
 * citation list, because setting DialogResult on a window opened with ShowDialog also closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace ZoteroAddin
{
    /// <summary>
    /// CitationSelection.xaml 的交互逻辑
    /// </summary>
    public partial class CitationSelection : Window
    {
        public CitationSelection()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void citation_list_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
