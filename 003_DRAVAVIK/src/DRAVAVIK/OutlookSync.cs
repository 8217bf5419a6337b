/*
 * Copies Outlook contacts, tasks, appointments and the user's Favorites folder to and from
 * compressed files in a shared folder on the root of the working drive. Each public sync method
 * takes an option: 1 rebuilds the stored copy from the live data, 2 clears the live data and
 * restores it from the stored copy once one exists, and any other value merges the two. The
 * Outlook data is an Outlook.xml document unpacked from Outlook.xip at the start of a run, then
 * packed again and deleted at the end. Favourites are staged in a temp folder and packed into
 * MyFavorite.xip. Records are paired by exact text keys: first and last name for contacts, and
 * subject with start and due or end times for tasks and appointments.
 */
using System;
using DRAVAVIK;

using System.IO;
using System.Linq;
using System.Xml;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace DRAVAVIK
{
    /// <summary>
    /// Instances carry nothing but the disposal flag. The three public sync methods are static, so
    /// they run the same whether or not an instance exists or has been disposed.
    /// </summary>
    internal class OutlookSync : IDisposable
    {
        /// <summary>
        /// Set to true by the first Dispose(bool) call and read only there, so repeat calls fall
        /// through. No other member checks it.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Empty constructor: there is no per-instance state to set up, and the flag starts false.
        /// </summary>
        public OutlookSync()
        {
            
        }

        //finalizer
        ~OutlookSync()
        {
            // Reached only when the explicit Dispose was never called, because that path
            // suppresses finalization. Dispose(bool) ignores its argument, so passing true here
            // behaves exactly like the explicit path.
            Dispose(true);
        }

        #region IDispoable Members

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IDisposable
        /// reference, such as the one a using statement provides, and not as a public method on
        /// OutlookSync.
        /// </summary>
        void IDisposable.Dispose()
        {
            // The flag is flipped first. Suppressing the finalizer afterwards means the
            // finalizer's own Dispose call never runs for this object.
            Dispose(true);
            //GC.SuppressFinalize - On an object that is not yet finalized, requests that the system not call the 
            //object's finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived classes can override this to add cleanup. The base only records disposal once
        /// and never reads the parameter.
        /// </summary>
        protected virtual void Dispose(bool Diposing)
        {
            if (!isDisposed)
            {
                isDisposed = true;
            }
        }

        #endregion


        /**************************************
         Sync all contacts to and from Outlook.xip
        	
         iSyncOption	1 - Get Data
						2 - Put Data
						3 - Update
         ***************************************/

        public static void SyncContacts(int iSyncOption)
        {
            // Option 1 rebuilds the Contact section of the store from Outlook, and option 2 clears
            // the Outlook contacts and recreates them from the store. Any other value runs the
            // push pass and then the pull pass, so stored values win where the store has them, and
            // contacts found on only one side are copied to the other. The Class_Lang object is
            // needed only for the localized subfolder name.
            Class_Lang objLang = new Class_Lang();
            string sDirPath = null;
            string sDataPath = null;

            // Every failure below lands in the catch: a folder that can't be created, an
            // unreadable file, a missing XML element or Outlook not starting. The steps after the
            // failing one are skipped, including Quit, repacking and deleting Outlook.xml. Changes
            // already saved to Outlook items stay saved.
            try
            {
                // The shared folder sits at the root of the drive holding the working directory,
                // not beside the executable. For example, running from D:\App\bin gives
                // D:\PELRAVEL\Share Folder\.
                sDirPath = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "PELRAVEL\\Share Folder\\";
                // The subfolder name comes from the IDS_SharedFolder7 language string, so the
                // folder used depends on what Class_Lang returns. The trailing backslash lets the
                // file names below be appended directly.
                sDirPath = sDirPath + objLang.sLangGetString("IDS_SharedFolder7") + "\\";
                if (!Directory.Exists(sDirPath))
                {
                    // CreateDirectory also creates any missing parent folders, so the first run
                    // builds the whole chain under the drive root.
                    Directory.CreateDirectory(sDirPath);
                }

                // Plain working copy of the store. Between runs only the compressed Outlook.xip is
                // meant to remain, because the end of the try packs this file and deletes it.
                sDataPath = sDirPath + "Outlook.xml";
                if (File.Exists(sDirPath + "Outlook.xip"))
                {
                    // GZip.Decompress gets the folder and the archive, and the code relies on it
                    // leaving Outlook.xml in this folder, where the File.Exists test below finds
                    // it. With no archive the run starts from an empty document.
                    GZip.Decompress(sDirPath, sDirPath + "Outlook.xip");
                }

                //Outlook Instance
                Outlook.Application outlookApp = new Outlook.Application();
                // MAPI is the namespace type Outlook exposes for its stores. The default Contacts
                // folder of the current profile is taken from it, and its subfolders are not read.
                Outlook.NameSpace outlookNs = outlookApp.GetNamespace("MAPI");
                Outlook.MAPIFolder outlookFolder = outlookNs.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                // This folder's Items can also hold distribution lists. That is why every contact
                // loop here goes through OfType<ContactItem>: other item types are skipped instead
                // of failing the typed foreach.
                Outlook.Items outlookItems = outlookFolder.Items;
                

                XmlDocument xmldoc = new XmlDocument();
                if (File.Exists(sDataPath))
                {
                    // A file that isn't well-formed XML throws here and ends the sync through the
                    // catch, before any Outlook item is changed.
                    xmldoc.Load(sDataPath);
                }

                // The store must have Root as its document element, and a fresh or empty document
                // gets one. If a loaded file has a different document element, appending a second
                // one throws, since an XmlDocument takes only one.
                XmlNode Root = xmldoc.SelectSingleNode("Root");
                if (Root == null)
                {
                    Root = xmldoc.CreateElement("Root");
                    xmldoc.AppendChild(Root);
                }

                // Contacts live under Root/Contact, with one ContactItem element per contact.
                // SyncCalendar uses the same layout, with Task and Appointment sections.
                XmlNode Contact = Root.SelectSingleNode("Contact");
                if (Contact == null)
                {
                    Contact = xmldoc.CreateElement("Contact");
                    Root.AppendChild(Contact);
                }

                // The stored contacts are selected once, before any clearing or appending, and
                // both passes below walk this list.
                XmlNodeList nlist = Contact.SelectNodes("ContactItem");

                //Get Data
                if (iSyncOption == 1)
                {
                    // RemoveAll drops every child of Contact, and its attributes too, so option 1
                    // writes back only what the pull pass finds in Outlook.
                    Contact.RemoveAll();
                }
                //Clear Outlook Contacts
                else if (iSyncOption == 2 && File.Exists(sDataPath))
                {
                    // Option 2 empties the Outlook contacts folder first, unless nothing has been
                    // stored yet. As a result, every stored ContactItem ends up created anew in the
                    // loop below instead of being merged. The contacts are listed before the first
                    // delete, and distribution lists are left in place.
                    foreach (Outlook.ContactItem item in outlookItems.OfType<Outlook.ContactItem>().ToList())
                    {
                            item.Delete();
                    }
                }


                //Save Outlook Contacts
                if (iSyncOption != 1)
                {
                    // Push pass for every option but 1: each stored ContactItem is compared with
                    // each Outlook contact. Every contact with the same names is updated, not only
                    // the first, so Outlook duplicates with equal names all receive the stored
                    // values.
                    foreach (XmlNode objNode in nlist)
                    {
                        bool isFound = false;
                        foreach (Outlook.ContactItem item in outlookItems.OfType<Outlook.ContactItem>())
                        {
                            // FirstName and LastName are read without a null check on the element,
                            // so every stored ContactItem needs both. A missing one throws, and
                            // the catch ends the sync. The read happens only when the inner loop
                            // runs, that is, when Outlook holds at least one contact.
                            string sFN1 = objNode.SelectSingleNode("FirstName").InnerText;
                            if (sFN1 == null)
                            {
                                sFN1 = "";
                            }

                            string sLN1 = objNode.SelectSingleNode("LastName").InnerText;
                            if (sLN1 == null)
                            {
                                sLN1 = "";
                            }

                            // Outlook properties that were never set are turned into empty strings
                            // here, so they compare equal to an empty stored element.
                            string sFN2 = item.FirstName;
                            if (sFN2 == null)
                            {
                                sFN2 = "";
                            }

                            string sLN2 = item.LastName;
                            if (sLN2 == null)
                            {
                                sLN2 = "";
                            }

                            // The comparison is exact and case-sensitive. For example, a stored
                            // FirstName of Ann with an empty LastName pairs with an Outlook
                            // contact whose FirstName is Ann and whose LastName was never set, but
                            // not with one named ann.
                            if (sFN1 == sFN2 && sLN1 == sLN2)
                            {
                                isFound = true;
                                // The names are already equal, so writing them back only turns
                                // unset Outlook names into the same empty text.
                                item.FirstName = sFN1;
                                item.LastName = sLN1;
                                // The same rule covers each of the eight other fields. A stored
                                // element, even an empty one, overwrites the Outlook value. A
                                // missing element is instead added empty to the stored contact; it
                                // reaches the file only when the pull pass saves, for options
                                // other than 2, and that pass fills it from Outlook.
                                if (objNode.SelectSingleNode("Email1DisplayName") != null)
                                {
                                    item.Email1DisplayName = objNode.SelectSingleNode("Email1DisplayName").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("Email1DisplayName"));
                                }
                                if (objNode.SelectSingleNode("Email1Address") != null)
                                {
                                    item.Email1Address = objNode.SelectSingleNode("Email1Address").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("Email1Address"));
                                }
                                if (objNode.SelectSingleNode("CustomerID") != null)
                                {
                                    item.CustomerID = objNode.SelectSingleNode("CustomerID").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("CustomerID"));
                                }
                                if (objNode.SelectSingleNode("PrimaryTelephoneNumber") != null)
                                {
                                    item.PrimaryTelephoneNumber = objNode.SelectSingleNode("PrimaryTelephoneNumber").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("PrimaryTelephoneNumber"));
                                }
                                if (objNode.SelectSingleNode("MailingAddressStreet") != null)
                                {
                                    item.MailingAddressStreet = objNode.SelectSingleNode("MailingAddressStreet").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("MailingAddressStreet"));
                                }
                                if (objNode.SelectSingleNode("MailingAddressCity") != null)
                                {
                                    item.MailingAddressCity = objNode.SelectSingleNode("MailingAddressCity").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("MailingAddressCity"));
                                }
                                if (objNode.SelectSingleNode("MailingAddressState") != null)
                                {
                                    item.MailingAddressState = objNode.SelectSingleNode("MailingAddressState").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("MailingAddressState"));
                                }
                                if (objNode.SelectSingleNode("BusinessTelephoneNumber") != null)
                                {
                                    item.BusinessTelephoneNumber = objNode.SelectSingleNode("BusinessTelephoneNumber").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("BusinessTelephoneNumber"));
                                }
                                // Each matched contact is saved on its own, so contacts already
                                // handled stay changed even if a later stored node throws.
                                item.Save();
                            }

                        }
                        // No Outlook contact carried these names, so a new one is created in the
                        // default Contacts folder.
                        if (!isFound)
                        {
                            Outlook.ContactItem objContact = (Outlook.ContactItem)outlookApp.CreateItem(Outlook.OlItemType.olContactItem);
                            // Unlike the lookup above, this branch checks that the name elements
                            // exist. When the inner loop found no contacts, it never read the
                            // names, so a stored contact without FirstName or LastName can still
                            // be created on this path.
                            if (objNode.SelectSingleNode("FirstName") != null)
                            {
                                objContact.FirstName = objNode.SelectSingleNode("FirstName").InnerText;
                            }
                            if (objNode.SelectSingleNode("LastName") != null)
                            {
                                objContact.LastName = objNode.SelectSingleNode("LastName").InnerText;
                            }
                            // Only the elements present are copied. Missing ones leave the new
                            // contact's field unset; they are not added to the store as in the
                            // matched branch.
                            if (objNode.SelectSingleNode("Email1DisplayName") != null)
                            {
                                objContact.Email1DisplayName = objNode.SelectSingleNode("Email1DisplayName").InnerText;
                            }
                            if (objNode.SelectSingleNode("Email1Address") != null)
                            {
                                objContact.Email1Address = objNode.SelectSingleNode("Email1Address").InnerText;
                            }
                            if (objNode.SelectSingleNode("CustomerID") != null)
                            {
                                objContact.CustomerID = objNode.SelectSingleNode("CustomerID").InnerText;
                            }
                            if (objNode.SelectSingleNode("PrimaryTelephoneNumber") != null)
                            {
                                objContact.PrimaryTelephoneNumber = objNode.SelectSingleNode("PrimaryTelephoneNumber").InnerText;
                            }
                            if (objNode.SelectSingleNode("MailingAddressStreet") != null)
                            {
                                objContact.MailingAddressStreet = objNode.SelectSingleNode("MailingAddressStreet").InnerText;
                            }
                            if (objNode.SelectSingleNode("MailingAddressCity") != null)
                            {
                                objContact.MailingAddressCity = objNode.SelectSingleNode("MailingAddressCity").InnerText;
                            }
                            if (objNode.SelectSingleNode("MailingAddressState") != null)
                            {
                                objContact.MailingAddressState = objNode.SelectSingleNode("MailingAddressState").InnerText;
                            }
                            if (objNode.SelectSingleNode("BusinessTelephoneNumber") != null)
                            {
                                objContact.BusinessTelephoneNumber = objNode.SelectSingleNode("BusinessTelephoneNumber").InnerText;
                            }
                            // CreateItem returns an unsaved item, so the contact is stored in the
                            // folder only once Save runs.
                            objContact.Save();
                        }
                    }
                }

                //Save to XML
                if (iSyncOption != 2)
                {
                    // Pull pass for every option but 2: each Outlook contact either refreshes each
                    // stored contact with the same names or is appended as a new ContactItem. For
                    // option 3, the push pass has just copied the stored values into the matching
                    // Outlook contacts, so those contacts already hold them when they are read
                    // here.
                    foreach (Outlook.ContactItem item in outlookItems.OfType<Outlook.ContactItem>())
                    {
                        bool isFound = false;
                        foreach (XmlNode objNode in nlist)
                        {
                            // The same rule holds here: a stored ContactItem without FirstName or
                            // LastName throws as soon as any Outlook contact is compared with it.
                            string sFN1 = objNode.SelectSingleNode("FirstName").InnerText;
                            if (sFN1 == null)
                            {
                                sFN1 = "";
                            }

                            string sLN1 = objNode.SelectSingleNode("LastName").InnerText;
                            if (sLN1 == null)
                            {
                                sLN1 = "";
                            }

                            string sFN2 = item.FirstName;
                            if (sFN2 == null)
                            {
                                sFN2 = "";
                            }

                            string sLN2 = item.LastName;
                            if (sLN2 == null)
                            {
                                sLN2 = "";
                            }

                            // On a match Outlook wins. Each of the eight fields overwrites the
                            // stored text, and a missing element is created with the Outlook
                            // value.
                            if (sFN1 == sFN2 && sLN1 == sLN2)
                            {
                                isFound = true;
                                if (objNode.SelectSingleNode("Email1DisplayName") != null)
                                {
                                    objNode.SelectSingleNode("Email1DisplayName").InnerText = item.Email1DisplayName;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("Email1DisplayName");
                                    xmlelem.InnerText = item.Email1DisplayName;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("Email1Address") != null)
                                {
                                    objNode.SelectSingleNode("Email1Address").InnerText = item.Email1Address;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("Email1Address");
                                    xmlelem.InnerText = item.Email1Address;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("CustomerID") != null)
                                {
                                    objNode.SelectSingleNode("CustomerID").InnerText = item.CustomerID;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("CustomerID");
                                    xmlelem.InnerText = item.CustomerID;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("PrimaryTelephoneNumber") != null)
                                {
                                    objNode.SelectSingleNode("PrimaryTelephoneNumber").InnerText = item.PrimaryTelephoneNumber;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("PrimaryTelephoneNumber");
                                    xmlelem.InnerText = item.PrimaryTelephoneNumber;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("MailingAddressStreet") != null)
                                {
                                    objNode.SelectSingleNode("MailingAddressStreet").InnerText = item.MailingAddressStreet;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("MailingAddressStreet");
                                    xmlelem.InnerText = item.MailingAddressStreet;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("MailingAddressCity") != null)
                                {
                                    objNode.SelectSingleNode("MailingAddressCity").InnerText = item.MailingAddressCity;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("MailingAddressCity");
                                    xmlelem.InnerText = item.MailingAddressCity;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("MailingAddressState") != null)
                                {
                                    objNode.SelectSingleNode("MailingAddressState").InnerText = item.MailingAddressState;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("MailingAddressState");
                                    xmlelem.InnerText = item.MailingAddressState;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("BusinessTelephoneNumber") != null)
                                {
                                    objNode.SelectSingleNode("BusinessTelephoneNumber").InnerText =
                                        item.BusinessTelephoneNumber;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("BusinessTelephoneNumber");
                                    xmlelem.InnerText = item.BusinessTelephoneNumber;
                                    objNode.AppendChild(xmlelem);
                                }
                            }
                        }
                        if (!isFound)
                        {
                            // The new element is attached to Contact first and filled afterwards.
                            // All ten fields are written in a fixed order, names first.
                            System.Xml.XmlElement xmlelem = xmldoc.CreateElement("ContactItem");
                            Contact.AppendChild(xmlelem);
                            System.Xml.XmlElement xmlContact;

                            xmlContact = xmldoc.CreateElement("FirstName");
                            xmlContact.InnerText = item.FirstName;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("LastName");
                            xmlContact.InnerText = item.LastName;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("Email1DisplayName");
                            xmlContact.InnerText = item.Email1DisplayName;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("Email1Address");
                            xmlContact.InnerText = item.Email1Address;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("CustomerID");
                            xmlContact.InnerText = item.CustomerID;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("PrimaryTelephoneNumber");
                            xmlContact.InnerText = item.PrimaryTelephoneNumber;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("MailingAddressStreet");
                            xmlContact.InnerText = item.MailingAddressStreet;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("MailingAddressCity");
                            xmlContact.InnerText = item.MailingAddressCity;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("MailingAddressState");
                            xmlContact.InnerText = item.MailingAddressState;
                            xmlelem.AppendChild(xmlContact);

                            xmlContact = xmldoc.CreateElement("BusinessTelephoneNumber");
                            xmlContact.InnerText = item.BusinessTelephoneNumber;
                            xmlelem.AppendChild(xmlContact);
                        }
                    }
                    // Only options other than 2 write the XML back. Option 2 packs the file
                    // exactly as it was unpacked, so a put run leaves the stored contacts as they
                    // were.
                    xmldoc.Save(sDataPath);
                }

                // Closes the Outlook application started above. This runs only when every earlier
                // step succeeded.
                outlookApp.Quit();

                // The plain XML is packed into Outlook.xip, with the third argument set to true,
                // and then removed, leaving only the archive for the next run to unpack.
                GZip.Compress(sDirPath + "Outlook.xml", sDirPath + "Outlook.xip", true);
                File.Delete(sDirPath + "Outlook.xml");
            }
            catch (Exception ex)
            {

                // Only the message reaches the console. The method returns normally, so callers
                // can't tell a failed sync from a completed one.
                Console.WriteLine(ex.Message);
            }

            // Drops the local reference to the language helper.
            objLang = null;
        }

        /**************************************/


        /**************************************
         Sync all tasks and appointments to and from Outlook.xip
			
         iSyncOption	1 - Get Data 
						2 - Put Data    
		**************************************/
        public static void SyncCalendar(int iSyncOption)
        {
            // Syncs the default Tasks folder and then the default Calendar through one Outlook.xml
            // in the IDS_SharedFolder8 subfolder, with Task and Appointment sections under Root.
            // The options mean the same as for contacts, and any value other than 1 or 2 runs both
            // passes. The tasks document is saved before the calendar half reloads the file, so
            // the final save keeps both sections.
            Class_Lang objLang = new Class_Lang();
            string sDirPath = null;
            string sDataPath = null;

            try
            {
                // The folder is built exactly as for contacts, on the root of the working drive,
                // but under the IDS_SharedFolder8 name.
                sDirPath = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "PELRAVEL\\Share Folder\\";
                sDirPath = sDirPath + objLang.sLangGetString("IDS_SharedFolder8") + "\\";
                if (!Directory.Exists(sDirPath))
                {
                    Directory.CreateDirectory(sDirPath);
                }

                sDataPath = sDirPath + "Outlook.xml";
                if (File.Exists(sDirPath + "Outlook.xip"))
                {
                    // As with contacts, the archive is unpacked in place when present, and a first
                    // run starts from an empty document.
                    GZip.Decompress(sDirPath, sDirPath + "Outlook.xip");
                }

                Outlook.Application outlookApp = new Outlook.Application();
                Outlook.NameSpace outlookNs = outlookApp.GetNamespace("MAPI");
                // Only the default Tasks folder is read here; the calendar folder is opened later
                // from the same namespace.
                Outlook.MAPIFolder outlookFolder = outlookNs.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks);
                // Unlike the contact loops, the task loops use a cast or a typed foreach, so every
                // item in this folder must be a TaskItem. Otherwise the cast throws and the sync
                // ends in the catch.
                Outlook.Items outlookItems = outlookFolder.Items;

                XmlDocument xmldoc = new XmlDocument();
                if (File.Exists(sDataPath))
                {
                    xmldoc.Load(sDataPath);
                }

                XmlNode Root = xmldoc.SelectSingleNode("Root");
                if (Root == null)
                {
                    Root = xmldoc.CreateElement("Root");
                    xmldoc.AppendChild(Root);
                }

                // Tasks live under Root/Task as TaskItem elements holding Subject, Body,
                // StartDate, DueDate and ReminderTime.
                XmlNode Task = Root.SelectSingleNode("Task");
                if (Task == null)
                {
                    Task = xmldoc.CreateElement("Task");
                    Root.AppendChild(Task);
                }

                XmlNodeList nlist;
                nlist = Task.SelectNodes("TaskItem");

                //Get all tasks from outlook
                if (iSyncOption == 1)
                {
                    // Option 1 drops the stored tasks so that the pull pass rebuilds the section
                    // from Outlook.
                    Task.RemoveAll();
                }
                //delete all tasks from outlook
                if (iSyncOption == 2 && File.Exists(sDataPath))
                {
                    // Option 2 clears the tasks folder, unless nothing has been stored yet, so
                    // every stored TaskItem is created again below. The tasks are listed before
                    // the first delete.
                    foreach (Outlook.TaskItem item in outlookItems.Cast<Outlook.TaskItem>().ToList())
                    {
                        item.Delete();
                    }
                }


                //Add to outlook Tasks
                if (iSyncOption != 1)
                {
                    // Push pass for options other than 1: each stored task is compared with every
                    // Outlook task, and each match has its Body and ReminderTime replaced by the
                    // stored ones.
                    foreach (XmlNode objNode in nlist)
                    {
                        bool isFound = false;
                        foreach (Outlook.TaskItem item in outlookItems)
                        {
                            // Subject, StartDate and DueDate are read without a null check, so
                            // each stored TaskItem needs all three once Outlook holds any task.
                            string sSubject1 = objNode.SelectSingleNode("Subject").InnerText;
                            if (sSubject1 == null)
                            {
                                sSubject1 = "";
                            }

                            string sStart1 = objNode.SelectSingleNode("StartDate").InnerText;
                            if (sStart1 == null)
                            {
                                sStart1 = "";
                            }

                            string sDue1 = objNode.SelectSingleNode("DueDate").InnerText;
                            if (sDue1 == null)
                            {
                                sDue1 = "";
                            }

                            string sSubject2 = item.Subject;
                            if (sSubject2 == null)
                            {
                                sSubject2 = "";
                            }

                            // Outlook's start date is rendered in the same hand-built shape the
                            // store uses: the year as it stands, then month, day, hour, minute and
                            // second, each zero-padded, on a 24-hour clock. For example, month 3
                            // becomes 03 and hour 9 becomes 09, while values of 10 and above are
                            // left as they are.
                            string sStart2 = item.StartDate.Year + "/" +
                                        (item.StartDate.Month < 10 ? "0" : "") + item.StartDate.Month + "/" +
                                        (item.StartDate.Day < 10 ? "0" : "") + item.StartDate.Day + " " +
                                        (item.StartDate.Hour < 10 ? "0" : "") + item.StartDate.Hour + ":" +
                                        (item.StartDate.Minute < 10 ? "0" : "") + item.StartDate.Minute + ":" +
                                        (item.StartDate.Second < 10 ? "0" : "") + item.StartDate.Second;
                            if (sStart2 == null)
                            {
                                sStart2 = "";
                            }

                            string sDue2 = item.DueDate.Year + "/" +
                                        (item.DueDate.Month < 10 ? "0" : "") + item.DueDate.Month + "/" +
                                        (item.DueDate.Day < 10 ? "0" : "") + item.DueDate.Day + " " +
                                        (item.DueDate.Hour < 10 ? "0" : "") + item.DueDate.Hour + ":" +
                                        (item.DueDate.Minute < 10 ? "0" : "") + item.DueDate.Minute + ":" +
                                        (item.DueDate.Second < 10 ? "0" : "") + item.DueDate.Second;
                            if (sDue2 == null)
                            {
                                sDue2 = "";
                            }

                            // All three keys must match as exact text. A stored date in another
                            // shape pairs only if its text happens to be identical; otherwise the
                            // stored task is treated as unmatched and created anew below.
                            if (sSubject1 == sSubject2 && sStart1 == sStart2 && sDue1 == sDue2)
                            {
                                isFound = true;
                                if (objNode.SelectSingleNode("ReminderTime") != null)
                                {
                                    // DateTime.Parse uses the current culture. The stored text
                                    // comes from two writers in the pull pass: ToString() for
                                    // matched tasks and the fixed year-first shape for new ones.
                                    // Text it can't read throws into the catch.
                                    item.ReminderTime = DateTime.Parse(objNode.SelectSingleNode("ReminderTime").InnerText);
                                }
                                else
                                {
                                    // A missing element is added empty. It reaches the file only
                                    // through the pull pass save, for options other than 2, and
                                    // that pass fills it from Outlook.
                                    objNode.AppendChild(xmldoc.CreateElement("ReminderTime"));
                                }
                                if (objNode.SelectSingleNode("Body") != null)
                                {
                                    item.Body = objNode.SelectSingleNode("Body").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("Body"));
                                }
                                // Saved per task, as for contacts, so earlier updates survive a
                                // later failure.
                                item.Save();
                            }
                        }
                        if (!isFound)
                        {
                            // This runs for stored tasks with no identity match. StartDate and
                            // DueDate must both be present here or the sync stops with an
                            // exception.
                            Outlook.TaskItem objTask = outlookApp.CreateItem(Outlook.OlItemType.olTaskItem) as Outlook.TaskItem;
                            // Subject is required here as well. Body is optional, and the stored
                            // ReminderTime is not used for a new task.
                            objTask.Subject = objNode.SelectSingleNode("Subject").InnerText;
                            if (objNode.SelectSingleNode("Body") != null)
                            {
                                objTask.Body = objNode.SelectSingleNode("Body").InnerText;
                            }
                            // Both dates are parsed with the current culture; the year-first text
                            // written by the pull pass is what this reads back.
                            objTask.StartDate = DateTime.Parse(objNode.SelectSingleNode("StartDate").InnerText);
                            objTask.DueDate = DateTime.Parse(objNode.SelectSingleNode("DueDate").InnerText);

                            // Getting the recurrence pattern and changing it makes the new task
                            // recurring: daily from the stored StartDate, with no end date. Every
                            // task created here is recurring, whatever it was in Outlook when it
                            // was stored.
                            Outlook.RecurrencePattern recur = objTask.GetRecurrencePattern();
                            recur.RecurrenceType = Outlook.OlRecurrenceType.olRecursDaily;
                            recur.PatternStartDate = DateTime.Parse(objNode.SelectSingleNode("StartDate").InnerText);
                            recur.NoEndDate = true;

                            // The reminder is switched on and set to the moment of creation.
                            // Importance and status are fixed values too, and none of them is
                            // taken from the store.
                            objTask.ReminderSet = true;
                            objTask.ReminderTime = DateTime.Now;
                            objTask.Importance = Outlook.OlImportance.olImportanceHigh;
                            objTask.Status = Outlook.OlTaskStatus.olTaskInProgress;
                            objTask.Save();
                        }
                    }
                }

                //Save Tasks
                if (iSyncOption != 2)
                {
                    // Pull pass for options other than 2: matched stored tasks take Body and
                    // ReminderTime from Outlook, and each unmatched Outlook task is appended as a
                    // new TaskItem.
                    foreach (Outlook.TaskItem item in outlookItems)
                    {
                        bool isFound = false;
                        foreach (XmlNode objNode in nlist)
                        {
                            // Same key rule as the push pass: each stored TaskItem needs Subject,
                            // StartDate and DueDate.
                            string sSubject1 = objNode.SelectSingleNode("Subject").InnerText;
                            if (sSubject1 == null)
                            {
                                sSubject1 = "";
                            }

                            string sStart1 = objNode.SelectSingleNode("StartDate").InnerText;
                            if (sStart1 == null)
                            {
                                sStart1 = "";
                            }

                            string sDue1 = objNode.SelectSingleNode("DueDate").InnerText;
                            if (sDue1 == null)
                            {
                                sDue1 = "";
                            }

                            string sSubject2 = item.Subject;
                            if (sSubject2 == null)
                            {
                                sSubject2 = "";
                            }

                            string sStart2 = item.StartDate.Year + "/" +
                                        (item.StartDate.Month < 10 ? "0" : "") + item.StartDate.Month + "/" +
                                        (item.StartDate.Day < 10 ? "0" : "") + item.StartDate.Day + " " +
                                        (item.StartDate.Hour < 10 ? "0" : "") + item.StartDate.Hour + ":" +
                                        (item.StartDate.Minute < 10 ? "0" : "") + item.StartDate.Minute + ":" +
                                        (item.StartDate.Second < 10 ? "0" : "") + item.StartDate.Second;
                            if (sStart2 == null)
                            {
                                sStart2 = "";
                            }

                            string sDue2 = item.DueDate.Year + "/" +
                                        (item.DueDate.Month < 10 ? "0" : "") + item.DueDate.Month + "/" +
                                        (item.DueDate.Day < 10 ? "0" : "") + item.DueDate.Day + " " +
                                        (item.DueDate.Hour < 10 ? "0" : "") + item.DueDate.Hour + ":" +
                                        (item.DueDate.Minute < 10 ? "0" : "") + item.DueDate.Minute + ":" +
                                        (item.DueDate.Second < 10 ? "0" : "") + item.DueDate.Second;
                            if (sDue2 == null)
                            {
                                sDue2 = "";
                            }

                            if (sSubject1 == sSubject2 && sStart1 == sStart2 && sDue1 == sDue2)
                            {
                                isFound = true;
                                if (objNode.SelectSingleNode("Body") != null)
                                {
                                    objNode.SelectSingleNode("Body").InnerText = item.Body;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("Body");
                                    xmlelem.InnerText = item.Body;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("ReminderTime") != null)
                                {
                                    // Matched tasks store ReminderTime through ToString(), which
                                    // follows the current culture, while new tasks below use the
                                    // fixed year-first shape. The push pass parses either with
                                    // DateTime.Parse.
                                    objNode.SelectSingleNode("ReminderTime").InnerText = item.ReminderTime.ToString();
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("ReminderTime");
                                    xmlelem.InnerText = item.ReminderTime.ToString();
                                    objNode.AppendChild(xmlelem);
                                }
                            }
                        }
                        if (!isFound)
                        {
                            // New tasks get all five elements. The three dates are in the
                            // hand-built year-first shape, so StartDate and DueDate match the keys
                            // compared above on the next run.
                            System.Xml.XmlElement xmlelem = xmldoc.CreateElement("TaskItem");
                            Task.AppendChild(xmlelem);
                            System.Xml.XmlElement xmlTask;

                            xmlTask = xmldoc.CreateElement("Subject");
                            xmlTask.InnerText = item.Subject;
                            xmlelem.AppendChild(xmlTask);

                            xmlTask = xmldoc.CreateElement("Body");
                            xmlTask.InnerText = item.Body;
                            xmlelem.AppendChild(xmlTask);

                            xmlTask = xmldoc.CreateElement("StartDate");
                            xmlTask.InnerText = item.StartDate.Year + "/" +
                                                (item.StartDate.Month < 10 ? "0" : "") + item.StartDate.Month + "/" +
                                                (item.StartDate.Day < 10 ? "0" : "") + item.StartDate.Day + " " +
                                                (item.StartDate.Hour < 10 ? "0" : "") + item.StartDate.Hour + ":" +
                                                (item.StartDate.Minute < 10 ? "0" : "") + item.StartDate.Minute + ":" +
                                                (item.StartDate.Second < 10 ? "0" : "") + item.StartDate.Second;
                            xmlelem.AppendChild(xmlTask);

                            xmlTask = xmldoc.CreateElement("DueDate");
                            xmlTask.InnerText = item.DueDate.Year + "/" +
                                                (item.DueDate.Month < 10 ? "0" : "") + item.DueDate.Month + "/" +
                                                (item.DueDate.Day < 10 ? "0" : "") + item.DueDate.Day + " " +
                                                (item.DueDate.Hour < 10 ? "0" : "") + item.DueDate.Hour + ":" +
                                                (item.DueDate.Minute < 10 ? "0" : "") + item.DueDate.Minute + ":" +
                                                (item.DueDate.Second < 10 ? "0" : "") + item.DueDate.Second;
                            xmlelem.AppendChild(xmlTask);

                            xmlTask = xmldoc.CreateElement("ReminderTime");
                            xmlTask.InnerText = item.ReminderTime.Year + "/" +
                                                (item.ReminderTime.Month < 10 ? "0" : "") + item.ReminderTime.Month +
                                                "/" +
                                                (item.ReminderTime.Day < 10 ? "0" : "") + item.ReminderTime.Day + " " +
                                                (item.ReminderTime.Hour < 10 ? "0" : "") + item.ReminderTime.Hour + ":" +
                                                (item.ReminderTime.Minute < 10 ? "0" : "") + item.ReminderTime.Minute +
                                                ":" +
                                                (item.ReminderTime.Second < 10 ? "0" : "") + item.ReminderTime.Second;
                            xmlelem.AppendChild(xmlTask);
                        }
                    }
                    // Tasks are written to disk before the calendar half starts, because that half
                    // reloads the file into a new document.
                    xmldoc.Save(sDataPath);
                }

                //Sync appointments to and from Calendar	
                Outlook.MAPIFolder outlookFolder2 = outlookNs.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
                Outlook.Items outlookItems2 = outlookFolder2.Items;

                // A new document replaces the tasks one. For options other than 2, the reload
                // includes the saved Task section, so the save at the end writes both sections.
                // For option 2 nothing is saved.
                xmldoc = new XmlDocument();
                if (File.Exists(sDataPath))
                {
                    xmldoc.Load(sDataPath);
                }

                Root = xmldoc.SelectSingleNode("Root");
                if (Root == null)
                {
                    Root = xmldoc.CreateElement("Root");
                    xmldoc.AppendChild(Root);
                }

                // Appointments live under Root/Appointment as AppointmentItem elements holding
                // Subject, Body, Location, Start and End.
                XmlNode Appointment = Root.SelectSingleNode("Appointment");
                if (Appointment == null)
                {
                    Appointment = xmldoc.CreateElement("Appointment");
                    Root.AppendChild(Appointment);
                }

                // Selected once, before the section is cleared or extended; both passes below walk
                // this list.
                XmlNodeList nlist2 = Appointment.SelectNodes("AppointmentItem");

                //Get
                if (iSyncOption == 1)
                {
                    // Option 1 drops the stored appointments so that the pull pass rebuilds them
                    // from Outlook.
                    Appointment.RemoveAll();
                }
                    //Delete
                else if (iSyncOption == 2 && File.Exists(sDataPath))
                {
                    // Option 2 empties the default calendar before the stored appointments are
                    // recreated, unless nothing has been stored yet. The appointments are listed
                    // before the first delete.
                    foreach (Outlook.AppointmentItem item in outlookItems2.Cast<Outlook.AppointmentItem>().ToList())
                    {
                        item.Delete();
                    }
                }

                //Post
                if (iSyncOption != 1)
                {
                    // Push pass: appointments pair on Subject, Start and End as exact text, with
                    // Start and End in the same year-first shape as task dates. Each match takes
                    // Location and Body from the store.
                    foreach (XmlNode objNode in nlist2)
                    {
                        bool isFound = false;
                        // Typed foreach over Items: every item in the calendar must be an
                        // AppointmentItem, or the cast throws into the catch.
                        foreach (Outlook.AppointmentItem item in outlookItems2)
                        {
                            // Subject, Start and End are required on every stored AppointmentItem
                            // once Outlook holds any appointment.
                            string sSubject1 = objNode.SelectSingleNode("Subject").InnerText;
                            if (sSubject1 == null)
                            {
                                sSubject1 = "";
                            }

                            string sStart1 = objNode.SelectSingleNode("Start").InnerText;
                            if (sStart1 == null)
                            {
                                sStart1 = "";
                            }

                            string sEnd1 = objNode.SelectSingleNode("End").InnerText;
                            if (sEnd1 == null)
                            {
                                sEnd1 = "";
                            }

                            string sSubject2 = item.Subject;
                            if (sSubject2 == null)
                            {
                                sSubject2 = "";
                            }

                            string sStart2 = item.Start.Year + "/" +
                                        (item.Start.Month < 10 ? "0" : "") + item.Start.Month + "/" +
                                        (item.Start.Day < 10 ? "0" : "") + item.Start.Day + " " +
                                        (item.Start.Hour < 10 ? "0" : "") + item.Start.Hour + ":" +
                                        (item.Start.Minute < 10 ? "0" : "") + item.Start.Minute + ":" +
                                        (item.Start.Second < 10 ? "0" : "") + item.Start.Second;
                            if (sStart2 == null)
                            {
                                sStart2 = "";
                            }

                            string sEnd2 = item.End.Year + "/" +
                                        (item.End.Month < 10 ? "0" : "") + item.End.Month + "/" +
                                        (item.End.Day < 10 ? "0" : "") + item.End.Day + " " +
                                        (item.End.Hour < 10 ? "0" : "") + item.End.Hour + ":" +
                                        (item.End.Minute < 10 ? "0" : "") + item.End.Minute + ":" +
                                        (item.End.Second < 10 ? "0" : "") + item.End.Second;
                            if (sEnd2 == null)
                            {
                                sEnd2 = "";
                            }

                            if (sSubject1 == sSubject2 && sStart1 == sStart2 && sEnd1 == sEnd2)
                            {
                                isFound = true;
                                // A missing Location or Body element is added empty, and the pull
                                // pass fills it when options other than 2 save the file.
                                if (objNode.SelectSingleNode("Location") != null)
                                {
                                    item.Location = objNode.SelectSingleNode("Location").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("Location"));
                                }
                                if (objNode.SelectSingleNode("Body") != null)
                                {
                                    item.Body = objNode.SelectSingleNode("Body").InnerText;
                                }
                                else
                                {
                                    objNode.AppendChild(xmldoc.CreateElement("Body"));
                                }
                                item.Save();
                            }
                        }
                        if (!isFound)
                        {
                            // Unlike the matched branch, creation reads Subject, Location and
                            // Body, as well as Start and End, without a null check. A stored
                            // appointment therefore needs all five elements to be created.
                            Outlook.AppointmentItem objAppointment = (Outlook.AppointmentItem)outlookApp.CreateItem(Outlook.OlItemType.olAppointmentItem);
                            // Start and End are parsed with the current culture from the
                            // year-first text the pull pass writes.
                            objAppointment.Start = DateTime.Parse(objNode.SelectSingleNode("Start").InnerText);
                            objAppointment.End = DateTime.Parse(objNode.SelectSingleNode("End").InnerText);
                            objAppointment.Subject = objNode.SelectSingleNode("Subject").InnerText;
                            objAppointment.Location = objNode.SelectSingleNode("Location").InnerText;
                            objAppointment.Body = objNode.SelectSingleNode("Body").InnerText;
                            // Every appointment created here gets fixed settings: timed rather
                            // than all-day, a reminder 15 minutes before the start, high
                            // importance and shown as busy. None of them is read from the store.
                            objAppointment.AllDayEvent = false;
                            objAppointment.ReminderMinutesBeforeStart = 15;
                            objAppointment.Importance = Outlook.OlImportance.olImportanceHigh;
                            objAppointment.BusyStatus = Outlook.OlBusyStatus.olBusy;
                            objAppointment.Save();
                        }
                    }
                }

                //Save
                if (iSyncOption != 2)
                {
                    // Pull pass for options other than 2: Outlook's Location and Body overwrite
                    // matched stored appointments, and unmatched ones are appended.
                    foreach (Outlook.AppointmentItem item in outlookItems2)
                    {
                        bool isFound = false;
                        foreach (XmlNode objNode in nlist2)
                        {
                            // The same three elements are required as in the push pass.
                            string sSubject1 = objNode.SelectSingleNode("Subject").InnerText;
                            if (sSubject1 == null)
                            {
                                sSubject1 = "";
                            }

                            string sStart1 = objNode.SelectSingleNode("Start").InnerText;
                            if (sStart1 == null)
                            {
                                sStart1 = "";
                            }

                            string sEnd1 = objNode.SelectSingleNode("End").InnerText;
                            if (sEnd1 == null)
                            {
                                sEnd1 = "";
                            }

                            string sSubject2 = item.Subject;
                            if (sSubject2 == null)
                            {
                                sSubject2 = "";
                            }

                            string sStart2 = item.Start.Year + "/" +
                                        (item.Start.Month < 10 ? "0" : "") + item.Start.Month + "/" +
                                        (item.Start.Day < 10 ? "0" : "") + item.Start.Day + " " +
                                        (item.Start.Hour < 10 ? "0" : "") + item.Start.Hour + ":" +
                                        (item.Start.Minute < 10 ? "0" : "") + item.Start.Minute + ":" +
                                        (item.Start.Second < 10 ? "0" : "") + item.Start.Second;
                            if (sStart2 == null)
                            {
                                sStart2 = "";
                            }

                            string sEnd2 = item.End.Year + "/" +
                                        (item.End.Month < 10 ? "0" : "") + item.End.Month + "/" +
                                        (item.End.Day < 10 ? "0" : "") + item.End.Day + " " +
                                        (item.End.Hour < 10 ? "0" : "") + item.End.Hour + ":" +
                                        (item.End.Minute < 10 ? "0" : "") + item.End.Minute + ":" +
                                        (item.End.Second < 10 ? "0" : "") + item.End.Second;
                            if (sEnd2 == null)
                            {
                                sEnd2 = "";
                            }

                            if (sSubject1 == sSubject2 && sStart1 == sStart2 && sEnd1 == sEnd2)
                            {
                                isFound = true;
                                if (objNode.SelectSingleNode("Location") != null)
                                {
                                    objNode.SelectSingleNode("Location").InnerText = item.Location;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("Location");
                                    xmlelem.InnerText = item.Location;
                                    objNode.AppendChild(xmlelem);
                                }
                                if (objNode.SelectSingleNode("Body") != null)
                                {
                                    objNode.SelectSingleNode("Body").InnerText = item.Body;
                                }
                                else
                                {
                                    System.Xml.XmlElement xmlelem = xmldoc.CreateElement("Body");
                                    xmlelem.InnerText = item.Body;
                                    objNode.AppendChild(xmlelem);
                                }
                            }
                        }
                        if (!isFound)
                        {
                            // New appointments get Subject, Body, Location and the two times in
                            // the year-first shape. They pair with the same Outlook item on the
                            // next run as long as Subject, Start and End stay unchanged.
                            System.Xml.XmlElement xmlelem = xmldoc.CreateElement("AppointmentItem");
                            Appointment.AppendChild(xmlelem);
                            System.Xml.XmlElement xmlAppointment;

                            xmlAppointment = xmldoc.CreateElement("Subject");
                            xmlAppointment.InnerText = item.Subject;
                            xmlelem.AppendChild(xmlAppointment);

                            xmlAppointment = xmldoc.CreateElement("Body");
                            xmlAppointment.InnerText = item.Body;
                            xmlelem.AppendChild(xmlAppointment);

                            xmlAppointment = xmldoc.CreateElement("Location");
                            xmlAppointment.InnerText = item.Location;
                            xmlelem.AppendChild(xmlAppointment);

                            xmlAppointment = xmldoc.CreateElement("Start");
                            xmlAppointment.InnerText = item.Start.Year + "/" +
                                                       (item.Start.Month < 10 ? "0" : "") + item.Start.Month + "/" +
                                                       (item.Start.Day < 10 ? "0" : "") + item.Start.Day + " " +
                                                       (item.Start.Hour < 10 ? "0" : "") + item.Start.Hour + ":" +
                                                       (item.Start.Minute < 10 ? "0" : "") + item.Start.Minute + ":" +
                                                       (item.Start.Second < 10 ? "0" : "") + item.Start.Second;
                            xmlelem.AppendChild(xmlAppointment);

                            xmlAppointment = xmldoc.CreateElement("End");
                            xmlAppointment.InnerText = item.End.Year + "/" +
                                                       (item.End.Month < 10 ? "0" : "") + item.End.Month + "/" +
                                                       (item.End.Day < 10 ? "0" : "") + item.End.Day + " " +
                                                       (item.End.Hour < 10 ? "0" : "") + item.End.Hour + ":" +
                                                       (item.End.Minute < 10 ? "0" : "") + item.End.Minute + ":" +
                                                       (item.End.Second < 10 ? "0" : "") + item.End.Second;
                            xmlelem.AppendChild(xmlAppointment);
                        }
                    }
                    // This save writes the reloaded document, tasks included, back over
                    // Outlook.xml.
                    xmldoc.Save(sDataPath);
                }

                // Outlook is closed once, after both the Tasks and the Calendar folders are done.
                outlookApp.Quit();

                // One archive carries both sections, and the plain file is removed afterwards, as
                // for contacts.
                GZip.Compress(sDirPath + "Outlook.xml", sDirPath + "Outlook.xip", true);
                File.Delete(sDirPath + "Outlook.xml");
            }
            catch (Exception ex)
            {

                // As for contacts, only the message is printed, and the caller sees a normal
                // return.
                Console.WriteLine(ex.Message);
            }

            objLang = null;

        }


        /// <summary>
        /// Syncs the user's Favorites folder with MyFavorite.xip in the IDS_SharedFolder9
        /// subfolder, staging files in a temp folder of the same name. Option 1 packs the current
        /// favourites, and option 2 with an existing archive replaces the favourites with the
        /// archive's contents. Other values unpack the archive into a copy of the favourites, copy
        /// the result back and repack it. There is no catch around the unpack, pack and final
        /// delete, so their exceptions reach the caller.
        /// </summary>
        public static void SyncMyFavorite(int iSyncOption)
        {
            Class_Lang objLang = new Class_Lang();
            // The trailing backslash is needed because XCOPY appends file names to its target with
            // no separator.
            string favPath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites) + "\\";
            string sDirPath = null;

            // Same drive-root shared folder as the Outlook syncs, under the IDS_SharedFolder9
            // name.
            sDirPath = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "PELRAVEL\\Share Folder\\";
            sDirPath = sDirPath + objLang.sLangGetString("IDS_SharedFolder9") + "\\";
            if (!Directory.Exists(sDirPath))
            {
                Directory.CreateDirectory(sDirPath);
            }

            //Temp folder for the extracted xip
            string tempPath = System.IO.Path.GetTempPath() + objLang.sLangGetString("IDS_SharedFolder9") + "\\";


            //Delete
            if (iSyncOption == 2 && File.Exists(sDirPath + "MyFavorite.xip"))
            {
                try
                {
                    // Deletes the whole Favorites folder, the folder itself included, and ignores
                    // any failure, so a partly deleted folder is possible. XCOPY below creates the
                    // folder again before copying the archived files in.
                    Directory.Delete(favPath, true);
                }
                catch (Exception)
                {

                }
            }
            else
            {
                // Options 1 and 3, and option 2 before anything has been stored, stage the
                // current favourites in the temp folder. That staged copy is what gets packed into
                // the archive.
                XCOPY(favPath, tempPath);
            }

            // Get and Pull
            if (iSyncOption != 1)
            {
                // For options other than 1, the archive is unpacked into the temp folder. After
                // option 2 that folder holds only what the archive brings, provided no temp folder
                // is left from an earlier run; after the other options it also holds the staged
                // favourites.
                GZip.Decompress(tempPath, sDirPath + "MyFavorite.xip");
                // Copies the temp folder back into Favorites, overwriting files of the same name
                // and leaving the others in place.
                XCOPY(tempPath, favPath);
            }

            //Backup and Append
            GZip.Compress(tempPath, sDirPath + "MyFavorite.xip");
            // XCOPY creates both its source and its target when missing, so the temp folder exists
            // by now on every path and this delete finds it.
            Directory.Delete(tempPath, true);
            objLang = null;
        }


        /// <summary>
        /// Copies a folder tree recursively, overwriting same-named files. The target must end with
        /// a backslash, since file and folder names are appended directly. A missing source is
        /// created, so copying from a folder that doesn't exist yields an empty target instead of
        /// an exception.
        /// </summary>
        private static void XCOPY(string sSource, string sTarget)
        {
            if (!Directory.Exists(sSource))
            {
                Directory.CreateDirectory(sSource);
            }

            // The target is created before any file is copied, so a fresh destination tree needs
            // no setup by the caller.
            if (!Directory.Exists(sTarget))
            {
                Directory.CreateDirectory(sTarget);
            }

            //copy all files   
            string[] asFiles = Directory.GetFiles(sSource);
            foreach (string s in asFiles)
            {
                try
                {
                    // A file that can't be copied, for example a locked one, is skipped silently,
                    // and the remaining files are still copied.
                    File.Copy(s, sTarget + Path.GetFileName(s), true);
                }
                catch (Exception)
                {

                }
            }

            //recursively copy subdirectories and files
            string[] asFolders = Directory.GetDirectories(sSource);
            foreach (string s in asFolders)
            {
                // GetDirectories returns full paths without a trailing separator, so the text
                // after the last backslash is the subfolder's name. For example, source C:\Fav\
                // with subfolder C:\Fav\Links and target T:\Stage\ recurses into C:\Fav\Links and
                // T:\Stage\Links\. The recursive source has no trailing backslash, which GetFiles
                // and GetDirectories accept.
                XCOPY(s, sTarget + s.Substring(s.LastIndexOf('\\') + 1) + "\\");
            }
        }


    }
}
