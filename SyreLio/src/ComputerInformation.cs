/*
 * Builds an XML snapshot of this machine's hardware and operating system from WMI, using each
 * ComputerInfoType name as the WMI class to query. ComputerInfo asks GetComputerInfo for a fixed
 * set of properties per class and appends each returned fragment under a ComputerInformation root.
 * GetComputerInfo reads every instance of the class and writes one child element per requested
 * property that HasProperty finds and whose value is not null.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Xml;

namespace SyreLio
{
    class ComputerInformation
    {
        /// <summary>
        /// Each read runs all seven WMI queries again, since nothing is cached. Each fragment goes
        /// through InnerXml, so it is parsed as XML before being added.
        /// </summary>
        public static string ComputerInfo
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("ComputerInformation");
                doc.AppendChild(root);

                //Computer System Information
                //(Name)

                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_ComputerSystem,
                    "Name", "Username", "Domain");

                //Processor Information
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_Processor,
                    "Name", "Description", "MaxClockSpeed", "NumberOfCores");

                //Operating System Information
                //(Caption = e.g. "Microsoft Windows XP Professional")
                //(OSArchitecture = e.g. "x86")
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_OperatingSystem,
                    "Caption", "OSArchitecture");

                //Primary Video Card
                //(Caption = e.g. "RADEON X100")
                //(AdapterRAM = e.g. "262161856")
                //(VideoProcessor = e.g. "RADEON X100 Series")
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_VideoController,
                    "Caption", "AdapterRAM", "VideoProcessor");

                //Random Accessable Memory
                //(Capacity = amount in bytes)
                //(Speed = megahertz)
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_PhysicalMemory,
                    "Capacity", "Speed");

                //Physical Storage
                //(Caption = drive model name)
                //(Size = in bytes)
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_DiskDrive,
                    "Caption", "Size");

                //Motherboard
                //(Caption = general model name e.g. "Intel Chipset Family")
                root.InnerXml +=
                    GetComputerInfo(ComputerInfoType.Win32_IDEController,
                    "Caption");

                // No declaration was created, so the string starts directly at the
                // ComputerInformation element.
                return doc.InnerXml;
            }
        }


        /// <summary>
        /// Takes its property list from the first instance only and then queries every instance
        /// with it; a class with no instances gives an empty name list and an empty element.
        /// </summary>
        private static string GetComputerInfo(ComputerInfoType infoType)
        {
            List<string> propertyNames = new List<string>();

            ManagementClass managementClass =
                new ManagementClass(infoType.ToString());

            ManagementObjectCollection moc = managementClass.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                foreach (PropertyData pd in mo.Properties)
                {
                    propertyNames.Add(pd.Name);
                }
                // Stops after the first instance, because the later instances are read again by
                // the overload below.
                break;
            }

            return GetComputerInfo(infoType, propertyNames.ToArray());
        }

        /// <summary>
        /// Loops over every instance, so a class with several instances repeats its elements in
        /// instance order; two memory modules give Capacity, Speed, Capacity, Speed. Missing names
        /// and null values are skipped, which can leave the element empty.
        /// </summary>
        private static string GetComputerInfo(ComputerInfoType infoType, params string[] propertyNames)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement info = doc.CreateElement(infoType.ToString());
            doc.AppendChild(info);

            { //system information
                ManagementClass managementClass =
                    new ManagementClass(infoType.ToString());

                ManagementObjectCollection moc = managementClass.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    for (int i = 0; i < propertyNames.Length; i++)
                    {
                        if (HasProperty(mo, propertyNames[i]))
                        {
                            object value = mo.GetPropertyValue(propertyNames[i]);
                            if (value != null)
                            {
                                // The element uses the caller's spelling of the name, not the
                                // casing WMI reports.
                                XmlElement rootChild = doc.CreateElement(propertyNames[i]);
                                rootChild.InnerText = value.ToString();
                                info.AppendChild(rootChild);
                            }
                        }
                    }
                }
            }
            return doc.InnerXml;
        }

        /// <summary>
        /// Compares names ignoring case, so "Username" matches a property reported as "UserName".
        /// </summary>
        private static bool HasProperty(ManagementObject mo, string name)
        {
            foreach (PropertyData pd in mo.Properties)
            {
                if (pd.Name.ToLower() == name.ToLower())
                    return true;
            }
            return false;
        }
    }
}
