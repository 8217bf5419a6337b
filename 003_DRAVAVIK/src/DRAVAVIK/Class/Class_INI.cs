using System.Runtime.InteropServices;
using System.Text;

namespace DRAVAVIK.Class
{
    class Class_INI
    {
        // Declare Function
#region Declare Function
        [DllImport("kernel32")] // Write ini parameter
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")] // Read ini parameter
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);  
        #endregion


        public string path;

        /// <summary>
        /// Pass a full path. Win32 looks up a bare file name in the Windows directory.
        /// </summary>
        public Class_INI(string INIPath) // Read and write setting path
        {
            path = INIPath;
        }

        /// <summary>
        /// Write Data to INI File
        /// </summary>
        /// <param name="Section"></param>
        /// Section name
        /// <param name="Key"></param>
        /// Key Name
        /// <param name="Value"></param>
        /// Value Name
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // A null Value deletes the key, and a null Key deletes the whole section.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Read Data Value From INI File
        /// </summary>
        /// <param name="Section"></param>
        /// Section name
        /// <param name="Key"></param>
        /// Key Name
        /// <returns></returns>
        public string IniReadValue(string Section, string Key)
        {
            // Values longer than 65535 characters come back truncated. A missing section or key
            // returns an empty string.
            int MAX_STRING_SIZE = 65536;
            StringBuilder retVal = new StringBuilder(MAX_STRING_SIZE);
            GetPrivateProfileString(Section, Key, "", retVal, MAX_STRING_SIZE, path);
            return retVal.ToString();

        }
    }
}
