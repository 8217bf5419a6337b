/*
 * Reads and writes two XML files in the program's base directory and removes image files that
 * nothing claims. Setting_Save.xml holds a Root element with Setting children keyed by a Type
 * attribute (InitIndex, Visibile and Setting_1 to Setting_6), with flags stored as 1 or 0.
 * Read_Setting and Get_Setting_Save read that file, and Setting_Save_xml rebuilds it from
 * resources of the WPF main window. APList.xml holds Item elements with Name and Type attributes
 * and optional children; Get_APList looks up one child value, and MoveBall_Add_ScanDevice turns
 * every Item into a MoveBall and merges them into a caller's list through compareMoveBall. The
 * class has no fields, so no state is kept between calls, and the XML methods reload their file
 * each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.IO;
namespace DRAVAVIK
{
    /// <summary>
    /// Holds no fields, so any instance behaves the same; every method works only from files, its
    /// arguments and main-window resources.
    /// </summary>
    class ReadSettingXML
    {
        public ReadSettingXML()
        {
        }
        /// <summary>
        /// Even with an empty body, declaring a finalizer makes each instance go through the
        /// finalization queue before its memory is reclaimed.
        /// </summary>
        ~ReadSettingXML()
        {
        }
        /// <summary>
        /// Parses every Setting node into locals, then appends one new Setting element per key
        /// under Root, after the nodes already there, and saves the document to the same path.
        /// </summary>
        public void Read_Setting()
        {
            // These values stand when a key is absent from the file: every flag is true except
            // Setting_5.
            bool Setting_1 = true, Setting_2 = true, Setting_3 = true, Setting_4 = true, Setting_5 = false,Setting_6 = true;
            // Index and Visibile stay 0 when their keys are absent, and also become 0 when the
            // text does not parse.
            int Index = 0;                                                             //  work item base on Move_Ball array index
            int Visibile = 0;                                                                   
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs or entities
            // that the file refers to.
            doc.XmlResolver = null;
            // Load throws if the file is missing or is not well-formed XML, and nothing in this
            // method catches that.
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + "//Setting_Save.xml");

            XmlNodeList Root_Nodelist = null;            
            // If the document element is not Root, node is null and the AppendChild calls further
            // down throw NullReferenceException.
            XmlNode node = doc.SelectSingleNode("/Root");            
            Root_Nodelist = doc.SelectNodes("/Root/Setting");                      
            // The loop has no break, so when a Type appears more than once the last occurrence
            // sets the value.
            foreach (XmlNode xn in Root_Nodelist)
            {
                XmlAttributeCollection attrs = xn.Attributes;
                // Every Setting element needs a Type attribute: without one the indexer yields
                // null and reading .Value throws.
                string sType = attrs["Type"].Value;

                if (sType == "InitIndex")
                {
                    // TryParse writes 0 to its out argument on failure, so an unparsable InitIndex
                    // leaves Index at 0, not at its earlier value.
                    int.TryParse(xn.InnerText, out Index);
                }
                else if (sType == "Visibile")
                {
                    int.TryParse(xn.InnerText, out Visibile);
                }   
                else if (sType == "Setting_1")
                {
                    int Setting_1_result = -1;
                    int.TryParse(xn.InnerText, out Setting_1_result);
                    // Only the text 1 yields true. TryParse overwrites the -1 seed with 0 on
                    // failure, so text such as "yes", "2" or an empty string all give false.
                    Setting_1 = (Setting_1_result == 1) ? true : false;
                }
                else if (sType == "Setting_2")
                {
                    int Setting_2_result = -1;
                    int.TryParse(xn.InnerText, out Setting_2_result);
                    Setting_2 = (Setting_2_result == 1) ? true : false;
                }
                else if (sType == "Setting_3")
                {
                    int Setting_3_result = -1;
                    int.TryParse(xn.InnerText, out Setting_3_result);
                    Setting_3 = (Setting_3_result == 1) ? true : false;
                }
                else if (sType == "Setting_4")
                {
                    int Setting_4_result = -1;
                    int.TryParse(xn.InnerText, out Setting_4_result);
                    Setting_4 = (Setting_4_result == 1) ? true : false;
                }
                else if (sType == "Setting_5")
                {
                    int Setting_5_result = -1;
                    int.TryParse(xn.InnerText, out Setting_5_result);
                    Setting_5 = (Setting_5_result == 1) ? true : false;
                }
                else if (sType == "Setting_6")
                {
                    int Setting_6_result = -1;
                    int.TryParse(xn.InnerText, out Setting_6_result);
                    Setting_6 = (Setting_6_result == 1) ? true : false;
                }                
            }            
            // create and write 1 User setting item node to file.
            XmlElement elSetting = doc.CreateElement("Setting");            
            elSetting.SetAttribute("Type", "InitIndex");
            // Concatenating with an empty string turns the integer into its decimal text: 12
            // becomes "12", which TryParse reads back as 12.
            elSetting.InnerText = "" + Index;
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Visibile");
            elSetting.InnerText = "" + (Visibile);
            node.AppendChild(elSetting);


            // Flags are written back as 1 or 0, the same encoding the parsing loop decodes.
            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_1");
            if (Setting_1)
            {
                elSetting.InnerText = "1";
            }                  
            else
            {
                elSetting.InnerText = "0";
            }
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_2");
            if (Setting_2)
            {
                elSetting.InnerText = "1";
            }
            else
            {
                elSetting.InnerText = "0";
            }            
            node.AppendChild(elSetting);


            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_3");
            if (Setting_3)
            {
                elSetting.InnerText = "1";
            }
            else
            {
                elSetting.InnerText = "0";
            }
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_4");
            if (Setting_4)
            {
                elSetting.InnerText = "1";
            }
            else
            {
                elSetting.InnerText = "0";
            }            
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_5");
            if (Setting_5)
            {
                elSetting.InnerText = "1";
            }
            else
            {
                elSetting.InnerText = "0";
            }            
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_6");
            if (Setting_6)
            {
                elSetting.InnerText = "1";
            }
            else
            {
                elSetting.InnerText = "0";
            }
            node.AppendChild(elSetting);

            
            //write xml file to path from virable path direction.                                                
            doc.Save(AppDomain.CurrentDomain.BaseDirectory + "//Setting_Save.xml");        
        }
        /// <summary>
        /// Returns the integer stored under the first Setting whose Type equals sGetSetting
        /// exactly, case-sensitively. The result is -1 when no node matches and 0 when a node
        /// matches but its text is not an integer, because TryParse overwrites the seed. Example:
        /// Setting_3 holding "1" returns 1.
        /// </summary>
        public int Get_Setting_Save(string sGetSetting)
        {
            int Convert_Result = -1;
            XmlAttributeCollection attrs = null;
            string sType = null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + "//Setting_Save.xml");
            XmlNodeList Root_Nodelist = null;
            XmlNode node = doc.SelectSingleNode("/Root");
            Root_Nodelist = doc.SelectNodes("/Root/Setting");
            foreach (XmlNode xn in Root_Nodelist)
            {
                attrs = xn.Attributes;
                sType = attrs["Type"].Value;
                if (sType == sGetSetting)
                {
                    int.TryParse(xn.InnerText, out Convert_Result);
                    // Stops at the first match, whereas Read_Setting lets the last occurrence of a
                    // key win.
                    break;
                }
            }
            return Convert_Result;
        }
        /// <summary>
        /// Finds the first Item whose Name, with spaces removed, equals sFindItemName, then copies
        /// the inner text of its child selected by sFindstring into sGetSetting. sGetSetting keeps
        /// the caller's value when no Item matches or the child is absent. Example: Name "Control
        /// Center" matches "ControlCenter".
        /// </summary>
        public void Get_APList(string sFindItemName, string sFindstring, ref string sGetSetting)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + "//APList.xml");
            XmlNodeList _Nodelist = doc.SelectNodes("/Root/Item");
            XmlAttributeCollection attrs;                       
            string sItemName=null;
            foreach (XmlNode xn in _Nodelist)
            {
                attrs=xn.Attributes;                
                // Only spaces are removed here; hyphens and dots remain, so a name such as
                // "Tool-X" must be passed as "Tool-X".
                sItemName = (attrs["Name"].Value).Replace(" ", "");
                if (sItemName == sFindItemName)
                {
                    // sFindstring is evaluated as XPath relative to the Item, so a bare element
                    // name such as ItemPath selects a direct child.
                    XmlNode node = xn.SelectSingleNode(sFindstring);
                    if (node == null)
                    {
                        //"error  , can't find same node item, doens't have find string item
                        
                    }
                    else
                    {
                        sGetSetting = node.InnerText;
                    }                   
                    // Breaks whether or not the child was found, so a later Item with the same
                    // name is never consulted.
                    break;
                }
            }                 
        }     
        /// <summary>
        /// Deletes every file in the Image folder under the current directory unless the file is on
        /// the fixed keep list below or is claimed by the utilities list. Keep_File set to true
        /// means the file is kept; it is reset to false for each file.
        /// </summary>
        public void Delete_unUse_Png(int iVisibile)
        {
            String sImageName=null;
            MoveBall MB;
            Boolean Keep_File = false;
            // Uses the process's current directory, which can differ from the base directory the
            // XML methods load from.
            string sDirectory = Directory.GetCurrentDirectory()+"\\Image\\";
            string sFileName = null;
            // GetFiles lists files in the top folder only, not subfolders, and throws if the Image
            // folder does not exist.
            string[] sAllFiles = Directory.GetFiles(sDirectory);
            
            Common _Common = new Common();
            // Every element is cast to MoveBall in the inner loop, so the list must contain only
            // MoveBall objects.
            ArrayList APList = _Common.GetAPListByXML("APList.xml");
            for (int x = 0; x < sAllFiles.Length; x++)
            {
                Keep_File = false;
                sFileName = Path.GetFileName(sAllFiles[x]);
                // Each fixed interface image jumps straight to the next file, skipping the
                // deletion test at the bottom of the loop.
                if (sFileName == "About.png")
                {
                    continue;
                }
                else if ((sFileName == "backup.png") || (sFileName == "Exit.png") || (sFileName == "Information_BG.png"))
                {
                    continue;
                }
                else if ((sFileName == "LineBG.png") || (sFileName == "PELRAVEL.png") || (sFileName == "PELRAVEL_(overdown).png"))
                {
                    continue;
                }
                else if ((sFileName == "Remove(Over).png") || (sFileName == "Information_BG.png") || (sFileName == "Remove.png") || (sFileName == "sharefolder.png"))
                {
                    continue;
                }
                else if ((sFileName == "SplashtopConnect.png") || (sFileName == "Status_BG.png") || (sFileName == "unknown.png"))
                {
                    continue;
                }
                else if ((sFileName == "Waiting.png") || (sFileName == "BIOSCodeUnlockedTechnology.png") || (sFileName == "rollover.png"))
                {
                    continue;
                }
                else if (sFileName == ("Remote button.png"))
                {
                    continue;
                }
                else
                {
                    // ControlCenterII.png is compared under the name ControlCenter.png only; the
                    // delete still uses the real path from sAllFiles.
                    if (sFileName == "ControlCenterII.png")
                    {
                        sFileName = "ControlCenter.png";
                    }
                    for (int y = 0; y < APList.Count; y++)
                    {
                        MB = (MoveBall)APList[y];
                        // An entry whose bItemVisibility is true marks the file as kept without
                        // any name comparison; only entries with it false are compared by image
                        // name.
                        if (MB.bItemVisibility == true)
                        {
                            Keep_File = true;
                            continue;
                        }
                        else
                        {
                            // Builds the image name by removing spaces, hyphens and dots from the
                            // display name: "Smart-Tool v1.2" gives "SmartToolv12.png".
                            sImageName = MB.sDisplayName.Replace(" ", "").Replace("-", "").Replace(".", "") + ".png";                            
                            // The ToUpper comparison makes the match case-insensitive, so a file
                            // named smarttoolv12.png also counts as claimed.
                            if ((sImageName == sFileName) || (sImageName.ToUpper() == sFileName.ToUpper()))
                            {
                                Keep_File = true;
                                break;
                            }
                        }
                    }
                }
                if (!Keep_File)
                {
                    // File.Delete throws if the file is read-only or in use, which ends the loop
                    // and leaves the remaining files in place.
                    File.Delete(sAllFiles[x]);
                }                
            }
        }
        /// <summary>
        /// Rebuilds Setting_Save.xml from the current in-memory values, writing the eight Setting
        /// elements in the same order and with the same 1/0 encoding that Read_Setting parses.
        /// </summary>
        public void Setting_Save_xml()
        {
            int InitIndex = 0, Visibility=8;                                                             //  work item base on Move_Ball array index
            bool bSetting_1, bSetting_2, bSetting_3, bSetting_4, bSetting_5, bSetting_6;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + "//Setting_Save.xml");

            XmlNode node = doc.SelectSingleNode("/Root");
            // RemoveAll drops every child and attribute of Root, so the saved file holds exactly
            // the eight elements written below.
            node.RemoveAll();

            // FindResource throws if a key cannot be found, and each cast throws if the resource
            // has a different type. Application.Current and its MainWindow must both be set when
            // this runs.
            InitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");
            Visibility = (int)Application.Current.MainWindow.FindResource("iVisibile");
            bSetting_1 = (bool)Application.Current.MainWindow.FindResource("bSetting_1");
            bSetting_2 = (bool)Application.Current.MainWindow.FindResource("bSetting_2");
            bSetting_3 = (bool)Application.Current.MainWindow.FindResource("bSetting_3");
            bSetting_4 = (bool)Application.Current.MainWindow.FindResource("bSetting_4");
            bSetting_5 = (bool)Application.Current.MainWindow.FindResource("bSetting_5");
            bSetting_6 = (bool)Application.Current.MainWindow.FindResource("bSetting_6");

            // create and write 1 User setting item node to file.
            XmlElement elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "InitIndex");
            elSetting.InnerText = "" + InitIndex;
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Visibile");
            elSetting.InnerText = "" + Visibility;
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_1");
            elSetting.InnerText = (bSetting_1) ? "1" : "0";
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_2");
            elSetting.InnerText = (bSetting_2) ? "1" : "0";
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_3");
            elSetting.InnerText = (bSetting_3) ? "1" : "0";
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_4");
            elSetting.InnerText = (bSetting_4) ? "1" : "0";
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_5");
            elSetting.InnerText = (bSetting_5) ? "1" : "0";
            node.AppendChild(elSetting);

            elSetting = doc.CreateElement("Setting");
            elSetting.SetAttribute("Type", "Setting_6");
            elSetting.InnerText = (bSetting_6) ? "1" : "0";
            node.AppendChild(elSetting);
            //write xml file to path from virable path direction.                                                
            doc.Save(AppDomain.CurrentDomain.BaseDirectory + "//Setting_Save.xml");
        }
        /// <summary>
        /// Builds one MoveBall per Item in APList.xml, each with visibility false and status 0, and
        /// hands the list to compareMoveBall to merge new names into MoveBalls.
        /// </summary>
        public void MoveBall_Add_ScanDevice(ref ArrayList MoveBalls)
        {
            ArrayList ScanDeviceList = new ArrayList();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + "//APList.xml");
            XmlNodeList root_Nodelist = doc.SelectNodes("/Root/Item");
            XmlAttributeCollection attrs = null;
            String sMoveBallDisplayName, sType;
            String sWorkPath = "";
            String sWorkPathReg = "";
            String sWebsiteDownload = "";
            String sItemSetupItemPath = "";
            String sItemLnkName = "";
            XmlNode ItemPath;
            XmlNode ItemReg;
            XmlNode Link;
            XmlNode SetupItemPath;
            XmlNode ItemLnkName;

            MoveBall TmpMB = new MoveBall();
            for (int index = 0; index < MoveBalls.Count; index++)
            {
                TmpMB = (MoveBall)MoveBalls[index];                               
                MoveBalls[index] = TmpMB;
            }                                              
            
            foreach (XmlNode xn in root_Nodelist)
            {
                attrs = xn.Attributes;
                // Every Item needs both a Name and a Type attribute; a missing one makes .Value
                // throw.
                sMoveBallDisplayName = attrs["Name"].Value;             //Item Display item
                sType = attrs["Type"].Value;                            //Item Type item
                //file or work path or execuite file path
                ItemPath = xn.SelectSingleNode("ItemPath");             //Item SortPath item                              //MoveBallItem sort path
                // ItemPath and ItemPathReg fall back to an empty string when their child element
                // is absent.
                sWorkPath = ""; if (ItemPath != null) { sWorkPath = ItemPath.InnerText; }
                ItemReg = xn.SelectSingleNode("ItemPathReg");           //ItemReg item                                    //Search Reg string                                
                sWorkPathReg = ""; if (ItemReg != null) {sWorkPathReg = ItemReg.InnerText;}
                Link = xn.SelectSingleNode("ItemLink");                 //Item Link item
                if (Link != null) { sWebsiteDownload = Link.InnerText; }
                SetupItemPath = xn.SelectSingleNode("ItemSetupItemPath");   //ItemSetupItemPath item
                if (SetupItemPath != null) { sItemSetupItemPath = SetupItemPath.InnerText; }
                ItemLnkName = xn.SelectSingleNode("ItemLnkName");       //ItemLnkName item
                if (ItemLnkName != null) { sItemLnkName = ItemLnkName.InnerText; }
                

                // sName is the display name with spaces, hyphens and dots removed, so "Remote
                // Desk-Pro" gives "RemoteDeskPro". compareMoveBall matches on this key, and
                // Delete_unUse_Png derives image names the same way.
                TmpMB.sName = sMoveBallDisplayName.Replace(" ", "").Replace("-", "").Replace(".", "");
                TmpMB.sDisplayName = sMoveBallDisplayName;
                TmpMB.sWorkPath = sWorkPath;
                // Replaces the full-width semicolon with an ASCII one, so the rest of the program
                // only has to split on ';'.
                TmpMB.sWorkPathReg = sWorkPathReg.Replace("；", ";");
                TmpMB.sType = sType;
                TmpMB.iStatus = 0;
                TmpMB.sWebsiteDownload = sWebsiteDownload;
                TmpMB.sSubItemSetupItem = sItemSetupItemPath;
                TmpMB.bItemVisibility = false;
                TmpMB.sItemLnkName = sItemLnkName;
                ScanDeviceList.Add(TmpMB);                                          //response the one Device find on Computer
            }            
            //finish scan all device from computer on the device of list of ScanDeviceList.
            // Start compare with MoveBalls                        
            compareMoveBall(ScanDeviceList,ref MoveBalls); 

        }
        /// <summary>
        /// First trims entries from position iVisibile-1 onward that have neither a Type nor a
        /// download link, then appends each scanned entry whose sName is not already in MoveBalls.
        /// </summary>
        private void compareMoveBall(ArrayList ScanDeviceList,ref ArrayList MoveBalls)
        {
            bool Setup = false;
            // The resource must be an int, or the cast throws.
            int iVisibileTmp = (int)Application.Current.MainWindow.FindResource("iVisibile");                                                   
            // Trimming runs only when the list is longer than iVisibile. Example: with iVisibile 3
            // and five entries, positions 2, 3 and 4 are checked, and any with an empty sType and
            // an empty sWebsiteDownload is removed.
            if (iVisibileTmp < MoveBalls.Count)
            {               
                for (int index = (iVisibileTmp - 1); index < MoveBalls.Count; index++)
                {                    
                    MoveBall MBTemp = (MoveBall)MoveBalls[index];
                    if (MBTemp.sType == "" && MBTemp.sWebsiteDownload == "")
                    {                        
                        MoveBalls.Remove(MoveBalls[index]);
                        // Stepping the index back after Remove makes the loop revisit this
                        // position, because the next entry has shifted into it.
                        index--;
                    }
                }                
            }
            foreach (MoveBall MBScanned in ScanDeviceList)
            {
                // A scanned entry with neither a Type nor a link is never added.
                if (MBScanned.sType == "" && MBScanned.sWebsiteDownload == "")
                {
                    continue;
                }
                foreach (MoveBall MBExisting in MoveBalls)
                {

                    // Matching uses sName alone and is case-sensitive; an existing entry with the
                    // same name is left exactly as it was.
                    if (MBScanned.sName == MBExisting.sName)
                    {
                        Setup = true;
                        break;
                    }
                    else
                    {
                        Setup = false;
                    }
                }
                if (Setup == false)
                {
                    if ((((MBScanned.sType == "") && (MBScanned.sWebsiteDownload == "")) == false))
                    {
                        // An added entry takes part in the name check for later scanned entries,
                        // so a name that appears more than once in APList.xml is added only once.
                        MoveBalls.Add(MBScanned);
                    }                    
                }
            }            
        }    
    }
}
