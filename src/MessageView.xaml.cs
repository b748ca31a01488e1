/*
 * Shows a message window with a logo. The constructor stores a title and a message, and the Loaded
 * handler copies them into the text block and the title button, so both must be set before the
 * window loads. Clicking the button closes the window, and pressing on the border drags it.
 */
using LibraryRevit.Properties;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LibraryRevit
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : Window
    {
        public string _message { get; set; }
        public string _tittle { get; set; }
        public MessageView(string tittle, string message)
        {
            InitializeComponent();
            _message = message;
            _tittle = tittle;
        }

        /// <summary>
        /// Leaves the title and message null, so set both properties before the window loads or the
        /// text block and title button receive null.
        /// </summary>
        public MessageView()
        {
            InitializeComponent();
        }


        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtMessage.Text = _message;
            TitleButton.Content = _tittle;
        }

        private void imgLogo_Loaded(object sender, RoutedEventArgs e)
        {
            var bmpLogo = Properties.Resources.Icon;
            ImageSource img = ImageUti.GetImageSource(bmpLogo);
            Icon = img;
            imgLogo.Source = img;
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the primary mouse button is not down, as on a right-click,
                // and the empty catch swallows that.
                this.DragMove();
            }
            catch
            {

            }
        }
        #endregion
    }
}
