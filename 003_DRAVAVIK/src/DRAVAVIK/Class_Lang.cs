/*
 * Loads a XAML resource dictionary named after the installed UI culture's LCID in hex, falling
 * back to res409, and makes it the application's only merged dictionary. sLangGetString reads keys
 * through the application resources, where LoadLanguage puts that dictionary. sGetsLangID works
 * out the same hex ID but checks for the file on disk instead. Disposal only sets a flag.
 */
using System;
using System.Windows;

namespace DRAVAVIK
{
    class Class_Lang : IDisposable
    {



        #region ISDisposable and Destructor

        /// <summary>
        /// Set by Dispose so that later calls do nothing more; nothing else is released.
        /// </summary>
        private Boolean isDisposed;

        public Class_Lang() { }

        ~Class_Lang()
        {
            Dispose(true);
        }

        protected virtual void Dispose(Boolean Diposing)
        {
            if (!this.isDisposed)
            {
                this.isDisposed = true;
            }
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Loads the Correct Language File based on CurrentCulture into a ResourceDictionary
        /// </summary>
        public void LoadLanguage()
        {
            ResourceDictionary rdLang = null;

            try
            {
                // The LCID is written as uppercase hex, so 1033 gives "Lang\res409.xaml"; if that
                // component cannot be loaded, the exception leads to the fallback.
                rdLang = Application.LoadComponent(new Uri("Lang\\" + String.Format("res{0:X}", System.Globalization.CultureInfo.InstalledUICulture.LCID) + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception)
            {
                // If this fallback also fails, its exception is not caught here.
                rdLang = Application.LoadComponent(new Uri("Lang\\res409.xaml", UriKind.Relative)) as ResourceDictionary;
            }
               
            if (rdLang != null)
            {
                // Clearing removes every earlier merged dictionary, not only language ones.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                    Application.Current.Resources.MergedDictionaries.Clear();

                Application.Current.Resources.MergedDictionaries.Add(rdLang);
            }

        }

        /// <summary>
        /// Get the LCID By Current Culture
        /// </summary>
        /// <returns>string</returns>
        public string sGetsLangID()
        {
            string slcid = null;

            slcid = String.Format("{0:X}", System.Globalization.CultureInfo.InstalledUICulture.LCID);
            
            // The relative path is resolved against the working directory.
            if (!System.IO.File.Exists("Lang\\res" + slcid + ".xaml"))
            {
                slcid = "409";
            }

            return slcid;
        }

        /// <summary>
        /// Gets the String from the Language Library
        /// </summary>
        /// <param name="sIDString">Key Name of the String</param>
        /// <returns>string</returns>
        public string sLangGetString(string sIDString)
        {
            object resource = null;

            try
            {
                // FindResource throws when the key is absent; the catch turns that into the empty
                // string below.
                resource = Application.Current.FindResource(sIDString);
            }
            catch
            {
                // if not found - return empty
            }

            if (resource != null)
            {
                return resource.ToString();
            }
            else
            {
                return "";
            }
        }
    }
}
