/*
 * Backs the About window: when it loads it shows the running assembly's version, and three buttons
 * open a web page, open a donation page built from fixed query values, or show a dialog listing
 * third-party components.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonDialog;

namespace Ever
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The version comes from the executing assembly's name metadata, so it is that of the
            // assembly containing this window; the label displays the Version object's string
            // form.
            label1.Content = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start is given a URL rather than an executable, so the operating system
            // opens it with its default handler.
            System.Diagnostics.Process.Start("http://www.author-site.example");
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            String url = "";
            String business = "donations@author-site.example"; // your paypal id        
            String item_name = "Donation";
            String country = "IT"; // AU,US etc    

            String currency_code = "EUR";
            // url starts empty, so it ends up equal to this string alone; the values are appended
            // without encoding, so each must already be valid inside a query string.
            url += "https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=" + business + "&lc=" + country + "&item_name=" + item_name + "&currency_code=" + currency_code + "&bn=PP%2dDonationsBF";
            System.Diagnostics.Process.Start(url);
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            CustomDialog dialog = new CustomDialog(0);
            dialog.Buttons = CustomDialogButtons.Close;
            dialog.Caption = "Third-party components";
            dialog.DefaultButton = CustomDialogResults.Yes;
            dialog.InstructionHeading = "This software uses 3rd-party components";
            dialog.InstructionText = "This software uses the following 3rd-party components: " + System.Environment.NewLine +
                "EPPlus library, released under LGPL license." + System.Environment.NewLine +
                "VisualPharm icons (www.VisualPharm.com)" + System.Environment.NewLine +
                "MathNet.Numerics, released under MIT/X11 license.";
            // Two newlines leave a blank line between the component list and this second
            // paragraph.
            dialog.InstructionText += System.Environment.NewLine + System.Environment.NewLine +
                "All rights are property of the rispective owners. The Software is not affiliated or endorsed " +
                "by any company in any way.";
            dialog.AdditionalDetailsText = "If you have any question about copyright issues " + 
                "please contact me at info@author-site.example";
            dialog.InstructionIcon = CustomDialogIcons.Information;
            // The dialog's result is not read here, unlike in Window_Closing.
            dialog.Show();

        }



    }
}
