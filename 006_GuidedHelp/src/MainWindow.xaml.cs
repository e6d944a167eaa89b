/*
 * Hosts the help pages in a WebBrowser and turns link clicks into actions. A file navigation is
 * allowed and adjusts the title and width. Any other scheme is cancelled, and its path is mapped
 * to a public GuideHelper method that is called by reflection. The constructor registers the
 * window with the GuideHelper singleton, which then updates these controls from both threads. The
 * password popup fills GuideHelper.Password and PasswordOK. Closing the window ends the
 * application with an exit code taken from the show-again checkbox.
 */
using System;
using System.Linq;
using System.Windows;

namespace GuidedHelp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string[] args;

        public MainWindow()
        {
            InitializeComponent();

            // Null when no command-line arguments were given, which Window_Loaded checks before
            // indexing.
            this.args = App.mArgs;

            // Must happen before any page link calls GuideHelper, since its methods use Window.
            GuideHelper.Instance.Window = this;

            // Passwort
            GuideHelper.Instance.Password = "";

            //Überschrift im Popup für das password
            this.lblPassword.Text = Properties.Resources.AdminPass;
            this.lblPasswordSet.Text = Properties.Resources.AdminPassSet;

            // Title of the Help Window; can be defined in the Porperties\resources.de
            this.Title = Properties.Resources.Title;

            //CheckBox Content
            this.TXT_SHOWAGAIN.Text = Properties.Resources.ShowAgain;
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //If the height of the help file is greater than 0 -50(max Pixles before the taskbar)
            if (SystemParameters.PrimaryScreenHeight - 50 < this.Height)
            {
                // Adjusts the height of the window to the max height of 0 -50(max pixel value before the Taskbar)
                this.Height = SystemParameters.PrimaryScreenHeight - 50;

                //sets the window on the top of the screen
                this.Top = 0;
            }

            // If the user is OS in german -> display the german help file
            if (System.Globalization.CultureInfo.CurrentCulture.Name.StartsWith("de"))
            {
                // A page is set here only when there are no arguments or the first argument is
                // 'IPIMERO3_SETUP'. Any other first argument leaves Source unchanged.
                if (args == null || args.Length < 1)
                {
                    this.webBrowser.Source = HelperClass.GetUri("News.html");
                    
                }
                else if (args[0] == "IPIMERO3_SETUP")
                {
                    this.webBrowser.Source = HelperClass.GetUri("IGartarel3_Setup.html");
                }
            }
            // Else diplay the english help file
            else
            {
                if (args == null || args.Length < 1)
                {
                    this.webBrowser.Source = HelperClass.GetUri("News_EN.html");
                }
                else if (args[0] == "IPIMERO3_SETUP")
                {
                    this.webBrowser.Source = HelperClass.GetUri("IGartarel3_Setup_EN.html");
                }
            }
        }

        private void webBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            try
            {
                //Only non-files can be defined by the methods of the GuidHelper class
                string scheme = e.Uri.Scheme;

                if (scheme != "file")
                {
                    string Action;
                    string MethodName;
                    object[] parameters;

                    //Defines the method to be called in the Helper class and its parameter in context with the url
                    ParseAction(e.Uri, out Action, out MethodName, out parameters);

                    //Call the Method name with its parameters in the GuidHelper Class
                    Invoke(MethodName, parameters);

                    // Cancelling keeps the current page displayed after the action has run.
                    e.Cancel = true;
                }
                else
                {
                    // verhindert, dass die Homepage (News.html) in das browser_Neagating neugeladen wird
                    if (webBrowser.CanGoBack)
                    {
                        // Once the browser has a back entry, every file navigation is cancelled,
                        // whether it comes from a link or from setting Source.
                        e.Cancel = true;
                        return;
                    }


                    // Only the last URI segment decides. For example, 'News_EN.html' contains
                    // 'News' and sets width 850, and 'IGartarel3_Setup.html' contains 'Setup' and
                    // sets width 1050. Any other file keeps the current title and size.
                    if (e.Uri.Segments.Last<string>().Contains("News"))
                    {
                        // Nachdem das Laden der HTML seite fertig gestellt wurde, soll der Windowsafail (title und größe) angepasst werden
                        this.Title = Properties.Resources.Title;
                        this.Width = 850;
                    }
                    else if (e.Uri.Segments.Last<string>().Contains("Setup"))
                    {
                        //Nachdem das Laden der HTML seite fertig gestellt wurde, soll der Windowsafail (title und größe) angepasst werden
                        this.Title = Properties.Resources.SetupTitle;
                        this.Width = 1050;
                    }
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        // Defines the action to be called in the helper class from the url
        // Devides the URI into method name and parameters - scheme is the part of the url before "//". The method name and parameters are devided by a "-"
        private void ParseAction(Uri uri, out string Action, out string MethodName, out object[] parameters)
        {
            // Splits the path on '-'. For example, 'Foo-a-b' gives method 'Foo' and the string
            // parameters 'a' and 'b', while 'Foo' alone gives null parameters, which suits a
            // parameterless method.
            string[] s = uri.AbsolutePath.Split('-');
            MethodName = s[0];
            Action = uri.Scheme;
            parameters = null;
            if (s.Length > 1)
            {
                parameters = new Object[s.Length - 1];
                for (int i = 1; i <= s.Length - 1; i++)
                {
                    parameters[i - 1] = s[i];
                }
            }
        }

        // Calls the method name with its parameters in the GuideHelper
        public void Invoke(string methodName, object[] parameters)
        {
            try
            {
                Type type = typeof(GuideHelper);
                // Only public instance methods declared on GuideHelper itself are found.
                // Special-name members such as property accessors are rejected below.
                System.Reflection.MethodInfo methodInfo = type.GetMethod(methodName,
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
                if (methodInfo == null || methodInfo.IsSpecialName)
                {
                    throw new MissingMethodException(type.FullName, methodName);
                }
                // If the parameter count or types do not fit, the exception lands in the catch
                // below and is shown in a message box.
                methodInfo.Invoke(GuideHelper.Instance, parameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        //Navigate to a html document
        public void NavigateTo(Uri nieren)
        {
            this.webBrowser.Source = nieren;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            try
            {
                // Checked gives 1; unchecked or indeterminate gives 0. The value becomes both the
                // process exit code and the Shutdown code.
                int exitCode = this.CK_SHOWAGAIN.IsChecked == true ? 1 : 0;
                Environment.ExitCode = exitCode;
                Application.Current.Shutdown(exitCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        //if the passwords (PasswordSet to PasswordOK) are correct close popup window and enable browser window 
        private void PassOk_Click(object sender, RoutedEventArgs e)
        {
            //Closes the Popup with the password promts
            this.popPass.IsOpen = false;
            //Enables the Browser Window
            this.webBrowser.IsEnabled = true;

            //Retrieves the password input and saves it in GuideHelper.Instance.Password
            GuideHelper.Instance.Password = this.txtPasswordSet.Password;

            // Stores only the txtPasswordSet value. The button can be clicked only while
            // CheckPasswordsOk has it enabled.
            GuideHelper.Instance.PasswordOK = true;
        }

        // if the entered passwords do not match -> OK button is disabled; else -> OK button is enabled
        public void CheckPasswordsOk()
        {
            // The button is disabled first and enabled only when both boxes are equal, so two
            // empty boxes also enable it.
            cbPassOk.IsEnabled = false;
            if (txtPasswordSet.Password == txtPassword.Password)
            {
                cbPassOk.IsEnabled = true;
            }
        }

        /// <summary>
        /// The check runs again on each change of txtPasswordSet and each time the popup opens.
        /// </summary>
        private void txtPasswordSet_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckPasswordsOk();
        }

        private void popPass_Opened(object sender, EventArgs e)
        {
            CheckPasswordsOk();
        }
    }
}
