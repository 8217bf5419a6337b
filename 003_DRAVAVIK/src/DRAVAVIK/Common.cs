/*
 * Collects facts about the running machine and uses them to filter an install menu read from XML.
 * ReadDevice or ReadDevice_SRC fill MBID, MarketName, the BIOS fields, sOS and the VIDDIDs list
 * from PELRAVELDevices.xml and from a device listing written to the temp folder. ReadXML then
 * parses a menu file into the sGroups, sItems, sSetupItems, sSubItems and sSubItemSetupItems
 * lists, which point at each other by list position, and keeps a sub-item only when CheckVIDDID,
 * CheckMBID, CheckMarketName and CheckOS accept it. Those checks read the shared fields, so a
 * device read must run before ReadXML, or sOS and MBID stay empty and any entry with an allow list
 * is dropped. GetAPListByXML separately turns a second XML file into MoveBall values appended to
 * APList.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using System.Security.Principal;
using System.Management;
using System.Windows;
using System.Windows.Markup;
using System.Text.RegularExpressions;


namespace DRAVAVIK
{
    /// <summary>
    /// Holds the machine facts and the parsed menu lists as public, mutable fields that callers
    /// read directly after calling the Read methods; nothing here locks them, and each Read method
    /// adds to the lists already present.
    /// </summary>
    class Common
    {
        #region define struct

        /// <summary>
        /// One menu group; ReadXML appends it only after all of the group's items, so its position
        /// in sGroups equals the iGroupID those items already carry.
        /// </summary>
        public struct sGroup
        {
            public string GroupName;
            public string GroupImage;
            public string GroupButtonImage;
        }
        /// <summary>
        /// One install command for a sub-item, kept only when its OS rules passed; iSubItemID is
        /// the index in sSubItems of the owning sub-item, which may be an earlier entry with the
        /// same name.
        /// </summary>
        public struct sSubItemSetupItem
        {
            public int iSubItemID;
            public string SubItemSetupItemOS;
            public string SubItemSetupItemPath;
            public string SubItemSetupItemSilentPara;
            public string SubItemSetupItemSilentPath;
        }
        /// <summary>
        /// One installable sub-item; the rule fields hold comma-terminated lists built by ReadXML,
        /// such as "A,B,", and iItemID is an index into sItems.
        /// </summary>
        public struct sSubItem
        {
            public int iItemID;
            public string SubItemName;
            public string SubItemVersion;
            public string SubItemSilentPara;
            public string SubItemIcon;
            public string SubItemVIDDID;
            public string SubItemDenyVIDDID;
            public string SubItemMBID;
            public string SubItemDenyMBID;
            public string SubItemMarketName;
            public string SubItemDenyMarketName;
            public string SubItemDotNetVersion;
            public string SubItemPelravelMBTotalOnly;
            public string SubItemRegVerPath;
        }
        /// <summary>
        /// A setup path attached directly to an item; iItemID is the index the item takes in
        /// sItems.
        /// </summary>
        public struct sSetupItem
        {
            public int iItemID;
            public string SetupItemPath;
        }
        /// <summary>
        /// One menu item; the position fields stay as raw XML text, empty when the element is
        /// missing, and iGroupID is an index into sGroups.
        /// </summary>
        public struct sItem
        {
            public int iGroupID;
            public string ItemName;
            public string ItemImage;
            public string ItemButtonImage;
            public string ItemPositionLeft;
            public string ItemPositionTop;
            public string ItemPositionWidth;
            public string ItemPositionHeight;
            public string ItemMessage;
        }

        #endregion

        /// <summary>
        /// Board identifier searched by substring in CheckMBID; after ReadDevice it holds the MBID
        /// and MarketName joined by an underscore, after ReadDevice_SRC only the MBID.
        /// </summary>
        public string MBID = "";
        /// <summary>
        /// Compared for exact, case-sensitive equality by CheckMarketName, so it must match a rule
        /// entry character for character.
        /// </summary>
        public string MarketName = "";
        public string Chipset = "";
        public string BIOSManufacturer = "";
        public string BIOSVersion = "";
        /// <summary>
        /// OS label from getOSInfo such as "Win7" or "Win7_64"; set by ReadDevice, ReadDevice_SRC
        /// and GetAPListByXML and compared by CheckOS, so it is empty until one of them runs.
        /// </summary>
        public string sOS = "";
        public string DeviceCount = "";
        /// <summary>
        /// Device strings such as "VEN_1234&amp;DEV_5678"; CheckVIDDID searches every entry for
        /// rule substrings, and device lines with no recognised prefix add empty strings here.
        /// </summary>
        public ArrayList VIDDIDs = new ArrayList();
       
        /// <summary>
        /// Filled by ReadXML; entries refer to each other by position, so removing or reordering an
        /// entry breaks the iGroupID, iItemID and iSubItemID links.
        /// </summary>
        public ArrayList sGroups = new ArrayList();
        public ArrayList sItems = new ArrayList();
        public ArrayList sSetupItems = new ArrayList();
        public ArrayList sSubItems = new ArrayList();
        public ArrayList sSubItemSetupItems = new ArrayList();
        /// <summary>
        /// Hex form of the installed UI culture's LCID, set by getOSInfo; an LCID of 1033 gives
        /// "409". ReadXML reads it to choose a display name.
        /// </summary>
        public string sLangID = "";

        /// <summary>
        /// Collects the records from GetAPListByXML; nothing here clears it, so each call appends
        /// to what earlier calls added.
        /// </summary>
        public ArrayList APList = new ArrayList();

        /// <summary>
        /// Runs when the collector finalizes the instance; it drops the list references, requests
        /// generation-1 collections and then suppresses further finalization of this object.
        /// </summary>
        ~Common()
        {
            VIDDIDs = null;
            sGroups = null;
            sItems = null;
            sSetupItems = null;
            sSubItems = null;
            sSubItemSetupItems = null;
            GC.Collect(1);
            GC.WaitForPendingFinalizers();
            GC.Collect(1);
            GC.SuppressFinalize(this);

        }

        //detect OS and verion
        public string getOSInfo()
        {
            // Set here as a side effect, so sLangID is filled whenever the OS is read; the "X"
            // format gives upper-case hex without leading zeros.
            sLangID = string.Format("{0:X}", System.Globalization.CultureInfo.InstalledUICulture.LCID);
            OperatingSystem os = System.Environment.OSVersion;

            Version vs = os.Version;

            string operatingSystem = "";

            // On the 9x line only Minor tells versions apart; 4.90 gives "Me" and a minor value
            // not listed leaves the label empty.
            if (os.Platform == PlatformID.Win32Windows)	//win 9x
            {
                switch (vs.Minor)
                {
                    case 0:
                        operatingSystem = "95";
                        break;

                    case 10:
                        if (vs.Revision.ToString() == "2222A")
                        {
                            operatingSystem = "98SE";
                        }
                        else
                        {
                            operatingSystem = "98";
                        }
                        break;

                    case 90:
                        operatingSystem = "Me";
                        break;

                    default:
                        break;
                }
            }

            else if (os.Platform == PlatformID.Win32NT)
            {	// Win 2000/xp
                // Major and Minor map to short labels; 5.1 gives "XP", 6.1 gives "Win7", and any
                // pair not listed, such as a major of 10, leaves the label empty.
                switch (vs.Major)
                {
                    case 3:			//Windows_NT_3.51,
                        operatingSystem = "NT3.51";
                        break;

                    case 4:			//Windows_NT_4.0,
                        operatingSystem = "NT4.0";
                        break;

                    case 5:			//Windows_2000,Windows_XP
                        if (vs.Minor == 0)
                            operatingSystem = "2000";
                        else
                            operatingSystem = "XP";

                        break;

                    case 6:		//Windows Vista

                        if (vs.Minor == 0)
                            operatingSystem = "Vista";
                        else if (vs.Minor == 1)
                            operatingSystem = "Win7";
                        else if (vs.Minor == 2)
                            operatingSystem = "Win8";

                        break;

                    default:
                        break;

                }

            }
            // The bitness suffix is added only to a recognised OS and only for 64, so a 64-bit 6.1
            // system yields "Win7_64" while an unknown version stays "" on every architecture.
            if (operatingSystem != "")
            {
                int nArchitecture = getOSArchitecture();
                if (nArchitecture != 32)
                {
                    operatingSystem = operatingSystem + "_" + nArchitecture;
                }
            }
            return operatingSystem;
        }

        //get os is 32, or 64 bit
        public int getOSArchitecture()
        {

            // In a 32-bit process on 64-bit Windows PROCESSOR_ARCHITECTURE reads "x86" and
            // PROCESSOR_ARCHITEW6432 holds the OS's own architecture, so that one is read first.
            string pa = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") ?? System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

            // Only the first three characters are compared, ignoring case: "x86" gives 32 while
            // "AMD64" or "ARM64" gives 64, and if neither variable is set the result is 32.
            if (!string.IsNullOrEmpty(pa) && String.Compare(pa, 0, "x86", 0, 3, true) != 0)

            {
                return 64; // Or AMD64

            }

            else

            {
                return 32;
            }
        }

        /// <summary>
        /// Fills the machine facts from PELRAVELDevices.xml, then replaces the device list with
        /// what the devcon tool reports. The XML load and the Type attribute reads are not guarded,
        /// so a missing file or a Setting without Type throws to the caller before anything else
        /// runs.
        /// </summary>
        public void ReadDevice()
        {
            XmlDocument doc = new XmlDocument();
            XmlNodeList list = null;
            string strVoiceGenie = null;

            // A relative path, resolved against the process working folder, as are the devcon
            // source file and the helper name used further down.
            doc.Load("PELRAVELDevices.xml");

            XmlNode node = doc.SelectSingleNode("/Root");




            // Each Setting element carries a Type attribute naming which field its text fills;
            // Types not listed below are ignored, and the comparison is case-sensitive.
            list = doc.SelectNodes("/Root/Setting");


            //Get OS information 
            getOSInfo();



            foreach (XmlNode item in list)
            {
                XmlAttributeCollection xac;
                string sXAC;
                xac = item.Attributes;

                sXAC = xac["Type"].Value;


                // MarketName is joined onto whatever MBID holds at that moment, so the MBID
                // Setting must come first in the file; in the other order MBID becomes "_Name" and
                // is then overwritten by the plain MBID.
                if (sXAC == "MBID")
                {
                    MBID = item.InnerText;
                }
                else if (sXAC == "MarketName")
                {
                    // MBID and MarketName are merged into one string, for example "X58_Pro".
                    // CheckMBID does a substring search, so rules can match either part.
                    // MarketName is kept as well for CheckMarketName.
                    MBID = MBID + "_" + item.InnerText;
                    MarketName = item.InnerText;
                }
                else if (sXAC == "Chipset")
                {
                    Chipset = item.InnerText;
                }
                else if (sXAC == "BIOSManufacturer")
                {
                    BIOSManufacturer = item.InnerText;
                }
                else if (sXAC == "BIOSVersion")
                {
                    BIOSVersion = item.InnerText;
                }
                else if (sXAC == "Devices")
                {
                    // Device entries store the full-width ampersand, turned back into '&' here so
                    // they match rule strings; the marker entry is remembered so it can be
                    // re-added after the list is cleared below.
                    XmlNodeList devList = null;
                    devList = item.SelectNodes("VIDDID");

                    foreach (XmlNode itemD in devList)
                    {
                        VIDDIDs.Add(itemD.InnerText.Replace("＆", "&"));

                        if (itemD.InnerText == "VoiceGenie")
                        {
                            strVoiceGenie = itemD.InnerText;

                        }

                    }

                }

            }

            // Recomputed to set sOS; the earlier call only had the side effect of setting sLangID.
            sOS = getOSInfo();
            string tempDevcon;

            tempDevcon = "devcon";
            // The 64-bit tool name follows the OS label, so an unrecognised OS, whose label has no
            // suffix, always gets the 32-bit devcon.exe.
            if (sOS.IndexOf("_64") != -1)
            {
                tempDevcon = tempDevcon + "64";
            }
            tempDevcon = tempDevcon + ".exe";

            // An old listing is deleted first so that, if the command below fails, the reader
            // finds no file rather than results from an earlier run.
            if (File.Exists(Path.GetTempPath() + "PELRAVEL_Device.txt"))
            {
                File.Delete(Path.GetTempPath() + "PELRAVEL_Device.txt");
            }

            // The tool is copied from the working folder to the temp folder only once; an existing
            // copy there is reused as is, and a missing source makes File.Copy throw out of this
            // method.
            if (!File.Exists(Path.GetTempPath() + tempDevcon))
            {
                File.Copy(tempDevcon, Path.GetTempPath() + tempDevcon);
            }

            try
            {
                Process pd = new Process();

                pd.StartInfo.UseShellExecute = false;
                pd.StartInfo.CreateNoWindow = true;
                pd.StartInfo.RedirectStandardInput = true;
                pd.StartInfo.RedirectStandardOutput = true;
                pd.StartInfo.RedirectStandardError = true;
                // cmd.exe runs the tool so that the shell redirect writes its output to
                // PELRAVEL_Device.txt in the working directory, which is the temp folder read
                // below.
                pd.StartInfo.FileName = "cmd.exe";
                pd.StartInfo.Arguments = "/c " + tempDevcon + " find pci\\ * > PELRAVEL_Device.txt";
                pd.StartInfo.WorkingDirectory = Path.GetTempPath();
                pd.Start();
                // Waits for cmd to finish so the file is complete before it is read; only a
                // failure to start is caught, and a tool error simply leaves an empty or missing
                // file.
                pd.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                Console.WriteLine("ReadDevice Process " + e.Message);
            }

            try
            {
                // A missing file throws before Clear runs, so in that case VIDDIDs keeps the
                // entries read from the XML and the marker is not added a second time.
                using (StreamReader sr = new StreamReader(Path.GetTempPath() + "PELRAVEL_Device.txt"))
                {
                    string line;
                    string PCI = "";
                    // From here the XML device entries are discarded and the list holds only the
                    // tool's output plus the marker.
                    VIDDIDs.Clear();
                    while ((line = sr.ReadLine()) != null)
                    {
                        {
                            PCI = "";
                            // Each recognised prefix is followed by a fixed 17-character slice:
                            // "PCI\VEN_1234&DEV_5678&SUBSYS..." gives "VEN_1234&DEV_5678", a USB
                            // line gives "VID_1234&PID_5678", and for
                            // "HDAUDIO\FUNC_01&VEN_1234&DEV_5678" the slice starts at index 16,
                            // after the 8-character prefix and the 8-character function part.
                            if (line.StartsWith("PCI\\VEN_"))
                            {
                                PCI = line.Substring(4, 17);
                            }
                            else if (line.StartsWith("USB\\VID_"))
                            {
                                PCI = line.Substring(4, 17);
                            }
                            else if (line.StartsWith("HDAUDIO\\"))
                            {
                                PCI = line.Substring(16, 17);
                            }
                            // Every line adds one entry, so lines without a recognised prefix add
                            // an empty string; a recognised line shorter than its slice throws,
                            // the catch below ends the read, and the entries added so far remain.
                            VIDDIDs.Add(PCI);
                        }

                    }
                    // The marker from the XML is appended after the tool's entries so rules naming
                    // it still match.
                    if (strVoiceGenie == "VoiceGenie")
                    {
                        VIDDIDs.Add(strVoiceGenie);
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("ReadDevice Error: " + e.Message);
            }


            doc = null;
            node = null;
         
        }

        /// <summary>
        /// Refreshes PELRAVELDevices.xml by running the PELRAVELDevices.exe helper, reads the facts
        /// back, and rewrites the file with five fact Settings followed by one Devices Setting
        /// built from the devcon listing. Unlike ReadDevice, MBID is kept without the MarketName
        /// suffix.
        /// </summary>
        public void ReadDevice_SRC()
        {
            XmlDocument doc = new XmlDocument();
            XmlNodeList list = null;
            string strVoiceGenie = null;

            // This first load only makes sure the file exists and parses; its node list is
            // replaced after the helper runs.
            doc.Load("PELRAVELDevices.xml");


            XmlNode node = doc.SelectSingleNode("/Root");

            list = doc.SelectNodes("/Root/Setting");


            //Get OS information 
            string strOS = getOSInfo();


            try
            {
                Process p = new Process();

                p.StartInfo.FileName = "PELRAVELDevices.exe";
                // Every label without "XP", including an empty one from an unrecognised OS,
                // requests elevation through the "runas" verb; "XP" and "XP_64" start the helper
                // without it.
                if (strOS.IndexOf("XP") == -1)
                {
                    p.StartInfo.Verb = "runas";
                }
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                // The helper rewrites PELRAVELDevices.xml; it is waited for before the file is
                // loaded again.
                p.WaitForExit();
            }
            catch (Exception)
            {
            }
            // A further 800 ms pause before reloading; a failure to start or elevate the helper
            // was swallowed above, so the file read next may be the unchanged one.
            Thread.Sleep(800);

            doc.Load("PELRAVELDevices.xml");
            list = doc.SelectNodes("/Root/Setting");


            // Same parse as ReadDevice except that MarketName is stored alone and VIDDIDs is not
            // cleared first, so the XML entries add to whatever the list already held until the
            // listing replaces them.
            foreach (XmlNode item in list)
            {
                XmlAttributeCollection xac;
                string sXAC;
                xac = item.Attributes;

                sXAC = xac["Type"].Value;


                if (sXAC == "MBID")
                {
                    MBID = item.InnerText;
                }
                else if (sXAC == "MarketName")
                {
                    MarketName = item.InnerText;
                }
                else if (sXAC == "Chipset")
                {
                    Chipset = item.InnerText;
                }
                else if (sXAC == "BIOSManufacturer")
                {
                    BIOSManufacturer = item.InnerText;
                }
                else if (sXAC == "BIOSVersion")
                {
                    BIOSVersion = item.InnerText;
                }
                else if (sXAC == "Devices")
                {
                    XmlNodeList devList = null;
                    devList = item.SelectNodes("VIDDID");

                    foreach (XmlNode itemD in devList)
                    {
                        VIDDIDs.Add(itemD.InnerText.Replace("＆", "&"));

                        if (itemD.InnerText == "VoiceGenie")
                        {
                            strVoiceGenie = itemD.InnerText;
                        }
                    }

                }
            }

            // RemoveAll drops every child and attribute of Root, including the old Devices
            // Setting, before the five facts are written back in a fixed order.
            node = doc.SelectSingleNode("/Root");
            node.RemoveAll();

            XmlElement el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "MBID");
            el.InnerText = MBID;
            node.AppendChild(el);

            el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "MarketName");
            el.InnerText = MarketName;
            node.AppendChild(el);

            el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "Chipset");
            el.InnerText = Chipset;
            node.AppendChild(el);

            el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "BIOSManufacturer");
            el.InnerText = BIOSManufacturer;
            node.AppendChild(el);

            el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "BIOSVersion");
            el.InnerText = BIOSVersion;
            node.AppendChild(el);

            // Saved now so the file holds the facts even if the listing step fails; the Devices
            // Setting is added only by the later save.
            doc.Save("PELRAVELDevices.xml");
            sOS = getOSInfo();
            string tempDevcon;

            tempDevcon = "devcon";
            if (sOS.IndexOf("_64") != -1)
            {
                tempDevcon = tempDevcon + "64";
            }
            tempDevcon = tempDevcon + ".exe";

            if (File.Exists(Path.GetTempPath() + "PELRAVEL_Device.txt"))
            {
                File.Delete(Path.GetTempPath() + "PELRAVEL_Device.txt");
            }

            if (!File.Exists(Path.GetTempPath() + tempDevcon))
            {
                File.Copy(tempDevcon, Path.GetTempPath() + tempDevcon);
            }

            try
            {
                Process pd = new Process();

                pd.StartInfo.UseShellExecute = false;
                pd.StartInfo.CreateNoWindow = true;
                pd.StartInfo.RedirectStandardInput = true;
                pd.StartInfo.RedirectStandardOutput = true;
                pd.StartInfo.RedirectStandardError = true;
                pd.StartInfo.FileName = "cmd.exe";
                pd.StartInfo.Arguments = "/c " + tempDevcon + " find pci\\ * > PELRAVEL_Device.txt";
                pd.StartInfo.WorkingDirectory = Path.GetTempPath();
                pd.Start();
                pd.WaitForExit();
            }

            catch (System.ComponentModel.Win32Exception e)
            {
                Console.WriteLine("ReadDevice Process " + e.Message);
            }

            try
            {
                // The listing is parsed exactly as in ReadDevice, and the resulting list is what
                // gets saved as the new Devices Setting.
                using (StreamReader sr = new StreamReader(Path.GetTempPath() + "PELRAVEL_Device.txt"))
                {
                    string line;
                    string PCI = "";
                    VIDDIDs.Clear();
                    while ((line = sr.ReadLine()) != null)
                    {
                        {
                            PCI = "";
                            if (line.StartsWith("PCI\\VEN_"))
                            {
                                PCI = line.Substring(4, 17);
                            }
                            else if (line.StartsWith("USB\\VID_"))
                            {
                                PCI = line.Substring(4, 17);
                            }
                            else if (line.StartsWith("HDAUDIO\\"))
                            {
                                PCI = line.Substring(16, 17);
                            }
                            VIDDIDs.Add(PCI);
                        }

                    }
                    if (strVoiceGenie == "VoiceGenie")
                    {
                        VIDDIDs.Add(strVoiceGenie);
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("ReadDevice Error: " + e.Message);
            }

            // Reloaded from disk to pick up the copy saved above; the Devices Setting is appended
            // after the five facts.
            doc.Load("PELRAVELDevices.xml");

            node = doc.SelectSingleNode("/Root");

            el = doc.CreateElement("Setting");
            el.SetAttribute("Type", "Devices");

            foreach (string xml in VIDDIDs)
            {
                XmlElement elVIDDID = doc.CreateElement("VIDDID");
                // '&' is stored as the full-width ampersand, the form ReadDevice turns back into
                // '&'; empty entries from unrecognised lines become empty VIDDID elements.
                elVIDDID.InnerText = xml.Replace("&", "＆");

                el.AppendChild(elVIDDID);
            }

            node.AppendChild(el);
            // The file is saved twice, so an exception between the two saves leaves it with the
            // facts but without any Devices Setting.
            doc.Save("PELRAVELDevices.xml");
        }

        /// <summary>
        /// Parses a menu file into the five lists, applying the platform rules while reading. The
        /// counters start at zero on every call, so the stored indexes match list positions only
        /// when the lists are empty on entry. Exceptions are caught and written to the console,
        /// leaving whatever was added before the failure.
        /// </summary>
        public void ReadXML(string XMLPath)
        {
            int iGroup = 0;
            int iItem = 0;
            int iSubItem = 0;
            int iSetupItem = 0;
            XmlDocument doc = new XmlDocument();
            XmlNodeList xmlNodeList = null;


            try
            {
                string pattern = "[^\\x0D\\x20-\\xD7FF\\xE000-\\xFFFD\\x10000-x10FFFF\\u4e00-\\u9fa5]";
                StreamReader srControl = new StreamReader(XMLPath);
                string conString = srControl.ReadToEnd();
                srControl.Close();
                string conStringCleaned = Regex.Replace(conString, pattern, "");
                StreamWriter swControl = new StreamWriter(XMLPath);
                // The original text, not conStringCleaned, is written back, so the file is rewritten
                // unchanged.
                swControl.Write(conString);
                swControl.Close();


                // If reading or loading fails, xmlNodeList stays null; the loop below then throws
                // at once, its catch reports it, and no list changes.
                doc.Load(XMLPath);
                xmlNodeList = doc.SelectNodes("/Root/Group");
            }
            catch (Exception e)
            {
                Console.WriteLine("Common::ReadXML ex: " + e.Message);
            }


            try
            {
                foreach (XmlNode item in xmlNodeList)
                {
                    XmlAttributeCollection xacGroup;
                    string GroupName, GroupImage, GroupButtonImage;
                    XmlNodeList items;

                    xacGroup = item.Attributes;
                    // Name, Image and ButtonImage are required on every Group; a missing one
                    // throws and stops all remaining parsing, including later groups.
                    GroupName = xacGroup["Name"].Value;
                    GroupImage = xacGroup["Image"].Value;
                    GroupButtonImage = xacGroup["ButtonImage"].Value;

                    items = item.SelectNodes("Item");

                    foreach (XmlNode itemItems in items)
                    {
                        bool bAdd = true;
                        int idxItems = -1;
                        string ItemName, ItemImage, ItemButtonImage, ItemPositionLeft, ItemPositionTop, ItemPositionWidth, ItemPositionHeight;
                        string ItemMessage;
                        XmlNode xn;

                        ItemName = "";
                        ItemImage = "";
                        ItemButtonImage = "";
                        ItemPositionLeft = "";
                        ItemPositionTop = "";
                        ItemPositionWidth = "";
                        ItemPositionHeight = "";
                        ItemMessage = "";

                        #region item
                        xn = itemItems.SelectSingleNode("ItemName");
                        if (xn != null)
                        {
                            ItemName = xn.InnerText;
                        }
                        // Items are matched by name across all groups; for a repeat name, idxItems
                        // holds the last matching index and the item is not appended again unless
                        // a SetupItemPath below sets bAdd back to true.
                        for (int i = 0; i < sItems.Count; i++)
                        {
                            sItem _sItem = (sItem)sItems[i];
                            if (_sItem.ItemName == ItemName)
                            {
                                idxItems = i;
                                bAdd = false;
                            }
                        }
                        xn = itemItems.SelectSingleNode("ItemImage");
                        if (xn != null)
                        {
                            ItemImage = xn.InnerText;
                        }
                        xn = itemItems.SelectSingleNode("ItemButtonImage");
                        if (xn != null)
                        {
                            ItemButtonImage = xn.InnerText;
                        }

                        xn = itemItems.SelectSingleNode("ItemMessage");
                        if (xn != null)
                        {
                            ItemMessage = xn.InnerText;
                        }

                        xn = itemItems.SelectSingleNode("ItemPosition/ItemPositionLeft");
                        if (xn != null)
                        {
                            ItemPositionLeft = xn.InnerText;
                        }


                        xn = itemItems.SelectSingleNode("ItemPosition/ItemPositionTop");
                        if (xn != null)
                        {
                            ItemPositionTop = xn.InnerText;
                        }

                        xn = itemItems.SelectSingleNode("ItemPosition/ItemPositionWidth");
                        if (xn != null)
                        {
                            ItemPositionWidth = xn.InnerText;
                        }

                        xn = itemItems.SelectSingleNode("ItemPosition/ItemPositionHeight");
                        if (xn != null)
                        {
                            ItemPositionHeight = xn.InnerText;
                        }
                        #endregion

                        XmlNodeList logItems = itemItems.SelectNodes("SetupItem");

                        foreach (XmlNode itemLogItems in logItems)
                        {
                            XmlNodeList setupItems;

                            setupItems = itemLogItems.SelectNodes("SetupItemPath");
                            foreach (XmlNode itemSetupItems in setupItems)
                            {
                                string SetupItemPath;
                                Common.sSetupItem _sSetupItem;

                                SetupItemPath = itemSetupItems.InnerText;
                                // iItem is the index the current item takes when it is appended
                                // after this loop.
                                _sSetupItem.iItemID = iItem;
                                _sSetupItem.SetupItemPath = SetupItemPath;
                                sSetupItems.Add(_sSetupItem);
                                // Any SetupItemPath forces the item to be appended, even when an
                                // item of the same name already exists.
                                bAdd = true;
                            }

                            XmlNodeList subItems = itemLogItems.SelectNodes("SubItem");
                            foreach (XmlNode itemSubItems in subItems)
                            {
                                bool bAddSub = true;
                                int idxAdd = -1;
                                string SubItemName = "";
                                string SubItemVersion = "";
                                string SubItemSilentPara = "";
                                string SubItemIcon = "";
                                string SubItemVIDDID = "";
                                string SubItemDenyVIDDID = "";
                                string SubItemMBID = "";
                                string SubItemDenyMBID = "";
                                string SubItemMarketName = "";
                                string SubItemDenyMarketName = "";
                                string SubItemDotNetVersion = "";
                                string SubItemPelravelMBTotalOnly = "";
                                string SubItemRegVerPath = "";

                                #region SubItem
                                xn = itemSubItems.SelectSingleNode("SubItemName");
                                if (xn != null)
                                {
                                    SubItemName = xn.InnerText;
                                }
                                // This placeholder name is replaced by one of two display names
                                // chosen by sLangID, which getOSInfo must already have set; the
                                // duplicate search below uses the replaced name.
                                if (SubItemName == "IDS_Titanium")
                                {
                                    if (sLangID == "404" || sLangID == "804")
                                    {
                                        SubItemName = "PC-cillin 2012";
                                    }
                                    else
                                    {
                                        SubItemName = "Titanium Internet Security";
                                    }
                                }

                                // Sub-items are deduplicated by name over the whole of sSubItems;
                                // for a repeat, idxAdd is its index and only its new setup entries
                                // are stored.
                                for (int i = 0; i < sSubItems.Count; i++)
                                {
                                    Common.sSubItem _sSubItem = (Common.sSubItem)sSubItems[i];

                                    if (_sSubItem.SubItemName == SubItemName)
                                    {
                                        idxAdd = i;
                                        bAddSub = false;
                                    }
                                }

                                xn = itemSubItems.SelectSingleNode("SubItemVersion");
                                if (xn != null)
                                {
                                    SubItemVersion = xn.InnerText;
                                }

                                xn = itemSubItems.SelectSingleNode("SubItemSilentPara");
                                if (xn != null)
                                {
                                    SubItemSilentPara = xn.InnerText;
                                }
                                xn = itemSubItems.SelectSingleNode("SubItemIcon");
                                if (xn != null)
                                {
                                    SubItemIcon = xn.InnerText;
                                }
                                xn = itemSubItems.SelectSingleNode("SubItemRegVerPath");
                                if (xn != null)
                                {
                                    SubItemRegVerPath = xn.InnerText;
                                }
                                xn = itemSubItems.SelectSingleNode("SubItemDotNetVersion");
                                if (xn != null)
                                {
                                    SubItemDotNetVersion = xn.InnerText;
                                }
                                xn = itemSubItems.SelectSingleNode("SubItemPelravelMBTotalOnly");
                                if (xn != null)
                                {
                                    SubItemPelravelMBTotalOnly = xn.InnerText;
                                }

                                // Repeated rule elements are joined into comma-terminated lists:
                                // two SubItemMBID elements "A" and "B" give "A,B,", and the check
                                // methods skip the empty piece after the last comma.
                                XmlNodeList mbIDs = itemSubItems.SelectNodes("SubItemMBID");
                                foreach (XmlNode itemMBIDs in mbIDs)
                                {
                                    SubItemMBID = SubItemMBID + itemMBIDs.InnerText + ",";
                                }

                                XmlNodeList denyMBIDs = itemSubItems.SelectNodes("SubItemDenyMBID");
                                foreach (XmlNode itemDenyMBIDs in denyMBIDs)
                                {
                                    SubItemDenyMBID = SubItemDenyMBID + itemDenyMBIDs.InnerText + ",";
                                }
                                XmlNodeList vidDIDs = itemSubItems.SelectNodes("SubItemVIDDID");
                                foreach (XmlNode itemVIDDIDs in vidDIDs)
                                {
                                    // '#' in rule text becomes '&', so a rule written
                                    // "VEN_1234#DEV_5678" matches device entries that use '&'.
                                    SubItemVIDDID = SubItemVIDDID + itemVIDDIDs.InnerText.Replace("#", "&") + ",";
                                }
                                XmlNodeList denyvidDIDs = itemSubItems.SelectNodes("SubItemDenyVIDDID");
                                foreach (XmlNode itemDenyVIDDIDs in denyvidDIDs)
                                {
                                    SubItemDenyVIDDID = SubItemDenyVIDDID + itemDenyVIDDIDs.InnerText.Replace("#", "&") + ",";
                                }
                                XmlNodeList marketNames = itemSubItems.SelectNodes("SubItemMarketName");
                                foreach (XmlNode itemMarketNames in marketNames)
                                {
                                    SubItemMarketName = SubItemMarketName + itemMarketNames.InnerText + ",";
                                }
                                XmlNodeList denyMarketNames = itemSubItems.SelectNodes("SubItemDenyMarketName");
                                foreach (XmlNode itemDenyMarketNames in denyMarketNames)
                                {
                                    SubItemDenyMarketName = SubItemDenyMarketName + itemDenyMarketNames.InnerText + ",";
                                }

                                #endregion

                                int nSubItemSetupItem = 0;
                                // All three rules must pass before any setup entry is looked at; a
                                // failed check leaves nSubItemSetupItem at zero, so the sub-item
                                // is not added at all.
                                if (CheckVIDDID(SubItemVIDDID, SubItemDenyVIDDID) && CheckMBID(SubItemMBID, SubItemDenyMBID) && CheckMarketName(SubItemMarketName, SubItemDenyMarketName))
                                {
                                    XmlNodeList subLogItems = itemSubItems.SelectNodes("SubItemSetupItem");

                                    foreach (XmlNode itemSubLogItems in subLogItems)
                                    {
                                        string SubItemSetupItemOS = "";
                                        string SubItemSetupItemDenyOS = "";
                                        string SubItemSetupItemPath = "";
                                        string SubItemSetupItemSilentPath = "";
                                        string SubItemSetupItemSilentPara = "";
                                        string SubItemSetupItemRegVerPath = "";
                                        string SubItemSetupItemVersion = "";

                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemOS");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemOS = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemDenyOS");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemDenyOS = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemPath");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemPath = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemSilentPath");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemSilentPath = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemVersion");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemVersion = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemRegVerPath");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemRegVerPath = xn.InnerText;
                                        }
                                        xn = itemSubLogItems.SelectSingleNode("SubItemSetupItemSilentPara");
                                        if (xn != null)
                                        {
                                            SubItemSetupItemSilentPara = xn.InnerText;
                                        }
                                        // Each setup entry is also filtered by OS; with sOS
                                        // "Win7_64", an OS list of "Win7" rejects it while
                                        // "win7_64" accepts it, since the compare ignores case.
                                        if (CheckOS(SubItemSetupItemOS, SubItemSetupItemDenyOS))
                                        {
                                            Common.sSubItemSetupItem _sSubItemSetupItem;
                                            // A new sub-item gets iSubItem, the index it takes
                                            // when appended below; a repeat links to its existing
                                            // index.
                                            if (bAddSub)
                                            {
                                                _sSubItemSetupItem.iSubItemID = iSubItem;
                                            }
                                            else
                                            {
                                                _sSubItemSetupItem.iSubItemID = idxAdd;
                                            }

                                            _sSubItemSetupItem.SubItemSetupItemOS = SubItemSetupItemOS;
                                            _sSubItemSetupItem.SubItemSetupItemPath = SubItemSetupItemPath;
                                            _sSubItemSetupItem.SubItemSetupItemSilentPara = SubItemSetupItemSilentPara;
                                            _sSubItemSetupItem.SubItemSetupItemSilentPath = SubItemSetupItemSilentPath;

                                            // The last accepted setup entry's non-empty version
                                            // and registry path override the sub-item's own; for a
                                            // repeated sub-item these values are not stored,
                                            // because no new sub-item is added.
                                            if (SubItemSetupItemVersion != "")
                                            {
                                                SubItemVersion = SubItemSetupItemVersion;
                                            }

                                            if (SubItemSetupItemRegVerPath != "")
                                            {
                                                SubItemRegVerPath = SubItemSetupItemRegVerPath;
                                            }

                                            sSubItemSetupItems.Add(_sSubItemSetupItem);
                                            iSetupItem++;
                                            nSubItemSetupItem++;
                                        }

                                    }

                                }

                                // A sub-item is appended only when its name is new and at least
                                // one setup entry survived the filters, so every stored iSubItemID
                                // points at an entry that exists.
                                if (bAddSub && nSubItemSetupItem > 0)
                                {
                                    Common.sSubItem _sSubItem;
                                    // When the item itself will be appended, its future index
                                    // iItem is used; otherwise the earlier item with the same name
                                    // is referenced.
                                    if (bAdd)
                                    {
                                        _sSubItem.iItemID = iItem;
                                    }
                                    else
                                    {
                                        _sSubItem.iItemID = idxItems;
                                    }
                                    _sSubItem.SubItemName = SubItemName;
                                    _sSubItem.SubItemVersion = SubItemVersion;
                                    _sSubItem.SubItemSilentPara = SubItemSilentPara;
                                    _sSubItem.SubItemIcon = SubItemIcon;
                                    _sSubItem.SubItemVIDDID = SubItemVIDDID;
                                    _sSubItem.SubItemDenyVIDDID = SubItemDenyVIDDID;
                                    _sSubItem.SubItemMBID = SubItemMBID;
                                    _sSubItem.SubItemDenyMBID = SubItemDenyMBID;
                                    _sSubItem.SubItemMarketName = SubItemMarketName;
                                    _sSubItem.SubItemDenyMarketName = SubItemDenyMarketName;
                                    _sSubItem.SubItemDotNetVersion = SubItemDotNetVersion;
                                    _sSubItem.SubItemPelravelMBTotalOnly = SubItemPelravelMBTotalOnly;
                                    _sSubItem.SubItemRegVerPath = SubItemRegVerPath;
                                    sSubItems.Add(_sSubItem);
                                    iSubItem++;
                                }

                            }
                        }

                        // Items are appended after their sub-items and setup paths, so the iItem
                        // those entries used equals this item's position.
                        if (bAdd)
                        {
                            Common.sItem sItem;
                            sItem.iGroupID = iGroup;
                            sItem.ItemName = ItemName;
                            sItem.ItemImage = ItemImage;
                            sItem.ItemButtonImage = ItemButtonImage;
                            sItem.ItemPositionLeft = ItemPositionLeft; ;
                            sItem.ItemPositionTop = ItemPositionTop;
                            sItem.ItemPositionWidth = ItemPositionWidth;
                            sItem.ItemPositionHeight = ItemPositionHeight;
                            sItem.ItemMessage = ItemMessage;
                            sItems.Add(sItem);
                            iItem++;
                        }

                    }
                    // The group is appended after all its items, at position iGroup, which its
                    // items already reference.
                    Common.sGroup sGroup;
                    sGroup.GroupName = GroupName;
                    sGroup.GroupImage = GroupImage;
                    sGroup.GroupButtonImage = GroupButtonImage;
                    sGroups.Add(sGroup);

                    iGroup++;
                }

            }

            catch (Exception ex)
            {
                Console.WriteLine("ReadXML ex : " + ex.Message);
            }

        }

        // check sub item is support in this platform
        private bool CheckVIDDID(string sVIDDID, string sDenyVIDDID)
        {

            // Returns true when the allow list is empty or any allow entry occurs inside any
            // device entry, then forces false if any deny entry occurs in any device entry, so
            // deny always wins. Example: allow "VEN_1234," with device "VEN_1234&DEV_5678" gives
            // true; adding deny "DEV_5678," makes it false.
            bool bSupport = false;
            string[] arrVIDDID;
            string[] arrDenyVIDDID;
            int i;


            if (sVIDDID == "")
            {
                bSupport = true;
            }
            else
            {
                arrVIDDID = sVIDDID.Split(',');
                foreach (string _sVIDDID in arrVIDDID)
                {
                    if (_sVIDDID != "")
                    {
                        for (i = 0; i < VIDDIDs.Count; i++)
                        {
                            string _sVIDDIDs = VIDDIDs[i] as string;
                            // Substring search, so a short rule such as "VEN_1234" matches every
                            // device string that contains it, whatever follows.
                            if (_sVIDDIDs.IndexOf(_sVIDDID) != -1)
                            {
                                bSupport = true;
                            }
                        }
                    }

                }

            }


            // Deny entries are checked even when the allow list already failed, so they can only
            // turn true into false.
            if (sDenyVIDDID != "")
            {

                arrDenyVIDDID = sDenyVIDDID.Split(',');


                foreach (string _sDenyVIDDID in arrDenyVIDDID)
                {
                    if (_sDenyVIDDID != "")
                    {
                        for (i = 0; i < VIDDIDs.Count; i++)
                        {
                            string _sVIDDIDs = VIDDIDs[i] as string;
                            if (_sVIDDIDs.IndexOf(_sDenyVIDDID) != -1)
                            {
                                bSupport = false;
                            }
                        }
                    }

                }
            }
            return bSupport;


        }

        // check sub item is support in this MBID
        private bool CheckMBID(string sMBID, string sDenyMBID)
        {

            // Same allow-then-deny scheme as CheckVIDDID, applied to the single MBID string by
            // substring; since ReadDevice merges the market name into MBID, a rule can name either
            // part, for example "Name" matches "B1_Name".
            bool bSupport = false;
            string[] arrMBID;
            string[] arrDenyMBID;

            if (sMBID == "")
            {
                bSupport = true;
            }
            else
            {
                arrMBID = sMBID.Split(',');
                foreach (string _sMBID in arrMBID)
                {
                    if (_sMBID != "")
                    {
                        // Until a device read fills MBID it is empty, so any non-empty allow list
                        // fails and only an empty allow list passes.
                        if (MBID.IndexOf(_sMBID) != -1)
                        {
                            bSupport = true;
                        }
                    }
                }

            }


            if (sDenyMBID != "")
            {
                arrDenyMBID = sDenyMBID.Split(',');


                foreach (string _sDenyMBID in arrDenyMBID)
                {
                    if (_sDenyMBID != "")
                    {
                        if (MBID.IndexOf(_sDenyMBID) != -1)
                        {
                            bSupport = false;
                        }
                    }
                }
            }



            return bSupport;


        }

        // check sub item is support in this MarketName
        private bool CheckMarketName(string sMarketName, string sDenyMarketName)
        {

            // Uses exact, case-sensitive equality with MarketName instead of substring search;
            // while MarketName is empty no non-empty allow entry can match, so any allow list
            // rejects the sub-item.
            bool bSupport = false;
            string[] arrMarketName;
            string[] arrDenyMarketName;

            if (sMarketName == "")
            {
                bSupport = true;
            }
            else
            {
                arrMarketName = sMarketName.Split(',');
                foreach (string _sMarketName in arrMarketName)
                {
                    if (_sMarketName != "")
                    {
                        if (MarketName == _sMarketName)
                        {
                            bSupport = true;
                        }
                    }
                }

            }


            if (sDenyMarketName != "")
            {
                arrDenyMarketName = sDenyMarketName.Split(',');


                foreach (string _sDenyMarketName in arrDenyMarketName)
                {

                    if (_sDenyMarketName != "")
                    {
                        if (MarketName == _sDenyMarketName)
                        {
                            bSupport = false;
                        }
                    }
                }
            }



            return bSupport;


        }

        // check sub item is support in this OS
        private bool CheckOS(string sOSs, string sDenyOSs)
        {

            // Whole-label match ignoring case, so an allow entry "Win7" does not accept "Win7_64";
            // an empty allow list accepts every OS, including an empty sOS, and a matching deny
            // entry overrides an allow match.
            bool bSupport = false;
            string[] arrOSs;
            string[] arrDenyOSs;

            if (sOSs == "")
            {
                bSupport = true;
            }
            else
            {
                arrOSs = sOSs.Split(',');
                foreach (string _sOS in arrOSs)
                {
                    if (_sOS != "")
                    {
                        if (sOS.ToUpper() == _sOS.ToUpper())
                        {
                            bSupport = true;
                        }
                    }
                }

            }


            if (sDenyOSs != "")
            {
                arrDenyOSs = sDenyOSs.Split(',');
                foreach (string _sDenyOS in arrDenyOSs)
                {
                    if (_sDenyOS != "")
                    {
                        if (sOS.ToUpper() == _sDenyOS.ToUpper())
                        {
                            bSupport = false;
                        }
                    }
                }
            }
            return bSupport;


        }

        /// <summary>
        /// Reads each /Root/Item element of the given file into a MoveBall value appended to
        /// APList, which is also returned. It sets sOS as a side effect; load errors and Items
        /// lacking Name or Type throw to the caller, and values added before the failure stay in
        /// APList.
        /// </summary>
        public ArrayList GetAPListByXML(string XMLPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(XMLPath);

            sOS = getOSInfo();

            int i = 0;




            XmlNodeList list = doc.SelectNodes("/Root/Item");

            string sItemPathNode = "";
            // This uses the real OS bitness, so that 64-bit paths are chosen even in a 32-bit
            // process.
            int nArchitecture = Environment.Is64BitOperatingSystem ? 64 : 32;
            // ItemPath64 replaces ItemPath entirely on a 64-bit OS, so an Item with only ItemPath
            // then gets an empty work path.
            if (nArchitecture == 64)
            {
                sItemPathNode = "ItemPath64";
            }
            else
            {
                sItemPathNode = "ItemPath";
            }

            foreach (XmlNode item in list)
            {
                XmlAttributeCollection xac;
                string Name;
                string Type;
                xac = item.Attributes;

                Name = xac["Name"].Value;
                Type = xac["Type"].Value;
                string WorkPath = "";
                XmlNode xn = item.SelectSingleNode(sItemPathNode);
                if (xn != null)
                {
                    WorkPath = xn.InnerText;
                }

                //get Work Path form registry
                string sWorkPathReg = "";
                // Kept as raw text here; full-width semicolons in it are turned into ';' when it
                // is stored below.
                XmlNode xnWorkPathReg = item.SelectSingleNode("ItemPathReg");
                if (xnWorkPathReg != null)
                {
                    sWorkPathReg = xnWorkPathReg.InnerText;
                }

                string sItemLink = "";
                XmlNode xnLink = item.SelectSingleNode("ItemLink");
                if (xnLink != null)
                {
                    sItemLink = xnLink.InnerText;
                }

                string sItemSetupItemPath = "";
                XmlNode xnSetupItemPath = item.SelectSingleNode("ItemSetupItemPath");
                if (xnSetupItemPath != null)
                {
                    sItemSetupItemPath = xnSetupItemPath.InnerText;
                }

                xnLink = item.SelectSingleNode("ItemLink");
                if (xnLink != null)
                {
                    sItemLink = xnLink.InnerText;
                }

                // For this one named entry on a "_64" OS label, ItemSetupItemPath_64 replaces the
                // setup path when present; this test uses sOS, so it depends on getOSInfo
                // recognising the OS, unlike the Is64BitOperatingSystem test above.
                if (Name == "Easy Viewer")
                {
                    if (sOS.IndexOf("_64") != -1)
                    {
                        xnSetupItemPath = item.SelectSingleNode("ItemSetupItemPath_64");
                        if (xnSetupItemPath != null)
                        {
                            sItemSetupItemPath = xnSetupItemPath.InnerText;
                        }
                    }
                }

                string ItemVisibility = "";
                XmlNode xnVisibility = item.SelectSingleNode("ItemVisibility");
                if (xnVisibility != null)
                {
                    ItemVisibility = xnVisibility.InnerText;
                }
                string ItemLnkName = "";
                XmlNode xnItemLnkName = item.SelectSingleNode("ItemLnkName");
                if (xnItemLnkName != null)
                {
                    ItemLnkName = xnItemLnkName.InnerText;
                }

                MoveBall theMB = default(MoveBall);

                // Spaces, hyphens and dots are removed for the short name, so "My App-2.0" becomes
                // "MyApp20" and display names differing only in those characters give the same
                // short name.
                theMB.sName = Name.Replace(" ", "").Replace("-", "").Replace(".", "");
                theMB.sDisplayName = Name;
                theMB.sWorkPath = WorkPath;
                theMB.sWorkPathReg = sWorkPathReg.Replace("；", ";");
                theMB.sType = Type;
                theMB.iStatus = 0;
                theMB.sItemLnkName = ItemLnkName;
                theMB.sWebsiteDownload = sItemLink;
                theMB.sSubItemSetupItem = sItemSetupItemPath;
                // Only the exact text "True" makes the item visible; "true", "1" or a missing
                // element give false.
                theMB.bItemVisibility = ItemVisibility == ("True") ? true : false;
                APList.Add(theMB);
                i++;

            }

            // The field itself is returned, so the caller and this object share one list, and
            // later calls append to what the caller holds.
            return APList;
        }
    }
}
