using LibraryRevit.Properties;
using System;
using System.Windows;
using System.Windows.Threading;

namespace LibraryRevit.WindowsWPF
{
    /// <summary>
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBarWindow : Window
    {
        /// <summary>
        /// A flag available for the host
        /// </summary>
        private bool abortFlag = false;
        /// <summary>
        /// format string
        /// </summary>
        private string _format;
        /// <summary>
        /// The count appears only in this starting message. Nothing else in the window changes the
        /// label.
        /// </summary>
        public ProgressBarWindow(int countElement)
        {
            InitializeComponent();
            lblMessage.Content = "Processing " + countElement + " Elements, Please wait";
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            var bmpLogo = Properties.Resources.Logo_Formulario;
            var img = ImageUti.GetImageSource(bmpLogo);
            // The logo is set each time the grid raises Loaded.
            pictureLogo.Source = img;
        }

        /// <summary>
        /// Runs the window's pending dispatcher work, so it repaints while the caller's work goes on.
        /// </summary>
        public void UpdtateProgressBar()
        {
            Dispatcher.Invoke(new Action(delegate { }), DispatcherPriority.Background);
        }

    }
}
