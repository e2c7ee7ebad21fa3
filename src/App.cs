using System;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Diagnostics;

namespace Ever {
    /// <summary>
    /// Enumerazione per il tipo di nodo
    /// </summary>
    public enum nodeType { none = 1, hinge, extHinge, extRollerX, extRollerY, extJoint }

    /// <summary>
    /// The global value is passed for self weight in the solver command.
    /// </summary>
    public enum refSystem { global, local }

    public class App : Application {
        

        public static App Instance;
        public static string Directory;

        //Empty startup handler
        private void Application_Startup(object sender, StartupEventArgs e) { }

        #region -- Results Window Language

        public event EventHandler LanguageChangedEvent;

        public App(){
            Instance = this;
            // Localization files are looked up under this folder, one subfolder per culture name.
            // For example, <dir>\it-IT\LocalizationDictionary.it-IT.xaml.
            Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string lang;
            //Current culture of user 
            lang = CultureInfo.CurrentCulture.Name;
            // This is a substring test on the full culture name, and the file is then looked up
            // under that full name. A culture whose file is absent leaves the dictionaries
            // unchanged; it does not fall back to en-US.
            if (lang.Contains("it") || lang.Contains("en"))
                //Load the localized resource dictionary
                SetLanguageResourceDictionary(GetLocXAMLFilePath(lang));

            else
                //Language is not in our localization
                //therefore assume english
                SetLanguageResourceDictionary(GetLocXAMLFilePath("en-US"));
        }

        /// <summary>
        /// Switches the current language of the app to the specified language in
        /// the input param inFiveCharLang
        /// </summary>
        /// <param name="inFiveCharLang">
        /// Five Char language name e.g. en-US, en-GB
        /// </param>
        public void SwitchLanguage(string inFiveCharLang){
            // Culture is compared with CurrentCulture. Below, that culture is changed only for the
            // calling thread.
            if (CultureInfo.CurrentCulture.Name.Equals(inFiveCharLang))
                return;

            CultureInfo ci = new CultureInfo(inFiveCharLang);

            //Set program culture
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            //Raise an event on language change
            if (this.LanguageChangedEvent != null)
                this.LanguageChangedEvent(this, new EventArgs());

            //Load the localized resource dictionary
            SetLanguageResourceDictionary(GetLocXAMLFilePath(inFiveCharLang));

        }//SwitchLanguage

       string GetLocXAMLFilePath(string inFiveCharLang){
            string fileName = "LocalizationDictionary." + inFiveCharLang + ".xaml";
            return Path.Combine(Directory, inFiveCharLang, fileName);
        }

        /// <summary>
        /// A missing file is ignored, and the currently merged language stays active.
        /// </summary>
        void SetLanguageResourceDictionary(string inFile){
            if (File.Exists(inFile)){
                //Load the localized resource dictionary for dlls       
                ResourceDictionary dict = new ResourceDictionary();
                dict.Source = new Uri(inFile);

                //Remove previously loaded localization resource directory
                int prevIndex = -1;
                // Only the first merged dictionary whose "ResourceDictionaryName" starts with
                // "Loc-" is replaced, and it is replaced in place. This keeps its position in the
                // merge order. A loaded file without that key is never found again, so every later
                // switch appends another dictionary.
                for (int i = 0; i < Resources.MergedDictionaries.Count; i++){
                    ResourceDictionary tmpDict = Resources.MergedDictionaries[i];
                    if (tmpDict.Contains("ResourceDictionaryName") &&
                        tmpDict["ResourceDictionaryName"].ToString().StartsWith("Loc-")){
                        prevIndex = i;
                        break;
                    }
                }//for

                if (prevIndex == (-1))
                    Resources.MergedDictionaries.Add(dict);
                else
                    Resources.MergedDictionaries[prevIndex] = dict;
            }
        }//SetLanguageResourceDictionary

            #endregion

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        public static void Main() {
            // The App constructor merges the language dictionary before Run loads the StartupUri
            // window, so the window resolves localized resources on first load.
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }

        /// <summary>
        /// Wires startup by hand, because Main builds the App itself. The relative URI resolves
        /// against the application's resources.
        /// </summary>
        public void InitializeComponent() {
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }
    }
}
