/*
 * Handles mouse clicks from the shared resource dictionary's markup by opening a web address with
 * Process.Start; both handlers open the same address.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace LibraryRevit
{
    /// <summary>
    /// Interaction logic for Resources.xaml
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        private void FrataingLink(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.bralavex.com");
        }
        private void AddInLink(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.bralavex.com");
        }
    }
}
