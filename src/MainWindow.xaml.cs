/*
 * Floating toolbar window that hands each button click to an Addin built over the active document
 * of the application named in Cbox, and shows any exception text through QuickerMessage. A named
 * mutex marks a running instance, and a second instance asks the application to shut down. When
 * auto-hide is on, an ActiveWindowWatcher reports foreground changes and the window shows itself
 * only for a fixed set of process names. The preferences dialog can create or drop that watcher at
 * run time, and closing the window saves settings and disposes the watcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZoteroAddin.Properties;
using ZoteroAddin.Win;
using ZoteroAddin.Word;
using ZoteroAddin.Zotero;

namespace ZoteroAddin
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so the handle lives as long as the process; it is created with initial
        /// ownership, and isNewMutex reports whether another running instance already holds the
        /// name.
        /// </summary>
        private static System.Threading.Mutex _mutex;
        /// <summary>
        /// Non-null only while auto-hide is active: set in the constructor when AutoHidden is on,
        /// then created or disposed in OpenPrefsWindow, so any code that touches it must allow
        /// null.
        /// </summary>
        private ActiveWindowWatcher windowWatcher;

        public MainWindow()
        {
            _mutex = new System.Threading.Mutex(true, "ZoteroToolbar++", out bool isNewMutex);
            // A second launch finds the mutex already created and asks the application to shut
            // down.
            if (!isNewMutex)
            {
                Application.Current.Shutdown();
            }
            InitializeComponent();

            if (Settings.Default.AutoHidden)
            {
                windowWatcher = new ActiveWindowWatcher();
                windowWatcher.Changed += MWin_Changed;
                windowWatcher.Enable();
            }



        }

        /// <summary>
        /// The sender is the watcher that raised Changed. Its ModuleName is upper-cased so the
        /// match ignores case: "winword.exe" becomes "WINWORD.EXE" and shows the window, while
        /// another name such as "notepad.exe" hides it. Topmost is set again on every show.
        /// </summary>
        private void MWin_Changed(object sender, EventArgs e)
        {
            var w = (ActiveWindowWatcher)sender;
            if (w.ModuleName.ToUpper() == "WINWORD.EXE" || w.ModuleName.ToUpper() == "WPS.EXE" ||
                w.ModuleName.ToUpper() == "ZOTERO.EXE" || w.ModuleName.ToUpper() == "ZOTEROTOOLBAR++.EXE")
            {
                this.Show();
                this.Topmost = true;
            }
            else
            {
                this.Hide();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // DragMove throws when the left button is no longer pressed, so this handler discards
            // any exception it raises.
            this.MouseLeftButtonDown += delegate { try { this.DragMove(); } catch { } };
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OpenPrefsWindow(object sender, RoutedEventArgs e)
        {
            PrefsWindow w = new PrefsWindow();
            w.ShowDialog();
            // ShowDialog returns only after the dialog closes, and DialogResult is true only when
            // its save button was used; otherwise the watcher is left as it was.
            if (w.DialogResult.Value)
            {
                // These two checks compare the saved checkbox with whether a watcher exists, so
                // only a real change creates or disposes one, and Changed is never subscribed
                // twice.
                if (!w.AutoHiden.IsChecked.Value && windowWatcher != null)
                {
                    windowWatcher.Disable();
                    windowWatcher = null;
                }

                if (w.AutoHiden.IsChecked.Value && windowWatcher == null)
                {
                    windowWatcher = new ActiveWindowWatcher();
                    windowWatcher.Changed += MWin_Changed;
                    windowWatcher.Enable();
                }

            }

        }

        private void SetDocPrefs_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Every command handler follows this pattern: it resolves the application named by
                // Cbox.Text, takes its active document, builds an Addin for one operation and
                // reports any exception message instead of letting it escape the click handler.
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 200, Properties.Settings.Default.AutoColor);
                addIn.ShowSetDocPrefsDialog();
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }

        }

        private void ViewItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 2000, true);
                // The third argument is fixed to true here instead of being read from AutoColor,
                // and the OneClickingPosition setting is passed through unchanged.
                addIn.ViewItem(this, Properties.Settings.Default.OneClickingPosition);
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void AddEditCitation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 500, Properties.Settings.Default.AutoColor);
                
                

                // A true result from CheckZoteroInfoSetted or an empty style name ends the handler
                // before any Zotero preference is changed.
                if (addIn.CheckZoteroInfoSetted()) { return; }
                if (String.IsNullOrEmpty(addIn.GetZoteroStyleName())) { return; }
                
                // The InsertMode string picks the path. Each branch first writes the Zotero dialog
                // preference through CoreAPI and only then builds a fresh Addin and calls it. A
                // value that matches none of the three strings does nothing more.
                if (Settings.Default.InsertMode == "主界面点选插入模式")
                {
                    ZoteroAddin.Zotero.CoreAPI.UseNewAddCitationDialog();
                    ZoteroAddin.Zotero.Addin addIn1 = new Zotero.Addin(wpsdoc, 1000, Properties.Settings.Default.AutoColor);
                    addIn1.AddEditCitation();
                }
                else if (Settings.Default.InsertMode == "Zotero 红框搜索模式")
                {
                    ZoteroAddin.Zotero.CoreAPI.UseNewAddCitationDialog();
                    ZoteroAddin.Zotero.Addin addIn2 = new Zotero.Addin(wpsdoc, 500, Properties.Settings.Default.AutoColor);
                    addIn2.AddEditCitationInDialog();
                }
                else if (Settings.Default.InsertMode == "Zotero 典型对话模式")
                {
                    ZoteroAddin.Zotero.CoreAPI.UseClassicAddCitationDialog();
                    ZoteroAddin.Zotero.Addin addIn2 = new Zotero.Addin(wpsdoc, 500, Properties.Settings.Default.AutoColor);
                    addIn2.AddEditCitationInDialog();
                }

            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void ConvertInCitationText_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 1000, Properties.Settings.Default.AutoColor);

                // isChinese is true only when DocLang equals the first DocLangList entry, which is
                // also its default; any other value, including the second entry, gives false.
                bool isChinese = Properties.Settings.Default.DocLang == "中文";

                addIn.ConvertInCitationText(isChinese, Properties.Settings.Default.IsFullWidth);
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void EditCitation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The classic-dialog preference is written before the document is touched.
                Zotero.CoreAPI.UseClassicAddCitationDialog();

                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 500, Properties.Settings.Default.AutoColor);
                addIn.EditCitation();

                Zotero.Commander.ActivateDocPrefWind();



            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void AddBibliography_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 100, Properties.Settings.Default.AutoColor);
                addIn.AddBibliography();
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication(this.Cbox.Text);
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 2000, Properties.Settings.Default.AutoColor);
                addIn.Refresh();
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }
        }

        private void RemoveCodes_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Unlike the other handlers, this one always asks for the application named
                // "Word", whatever Cbox shows.
                Microsoft.Office.Interop.Word.Application wps = SafeWord.GetApplication("Word");
                Microsoft.Office.Interop.Word.Document wpsdoc = wps.ActiveDocument;
                ZoteroAddin.Zotero.Addin addIn = new Zotero.Addin(wpsdoc, 500, Properties.Settings.Default.AutoColor);
                addIn.RemoveCodes();
            }
            catch (Exception ex)
            {
                QuickerMessage.ShowErrorMessage(ex.Message);
            }

        }



        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // 在窗口关闭前保存状态
            Settings.Default.Save();
            // The watcher is null when auto-hide is off, so the call is null-conditional.
            windowWatcher?.Dispose();
            base.OnClosing(e);
        }

        private void Cbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
