using System;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using SyreLio.WebService;
using System.Windows.Forms;
using System.IO;

namespace SyreLio
{
    /// <summary>
    /// Keeps named play statistics in info.xml under GameInformationRoot and uploads the whole set.
    /// Names match case-insensitively but keep the casing of the call that created them.
    /// </summary>
    public class GameInformation
    {
        private static XmlDocument doc = new XmlDocument();

        #region public methods

        /// <summary>
        /// Asyncly sends the game's information to the webservice/database
        /// </summary>
        public static void Send()
        {
            // Skipped until a GUID is registered, since CurrentGuid is null before then.
            if (GuidRegistering.IsRegistered)
                new Thread(new ThreadStart(AsyncUpdateGameInfo)).Start();
        }

        #endregion

        #region private methods

        private static void AsyncUpdateGameInfo()
        {
            try
            {
                RalretraGamesWebService ws = new RalretraGamesWebService();
                ws.Timeout = GlobalSetting.webserviceTimeout;
                // The file is not reset after upload, so every Send reports the full accumulated
                // totals.
                WebServiceResult result = ws.UpdateGameInformation(GuidRegistering.CurrentGuid, GlobalSetting.gameId, GameInfoXml);
                if (result == WebServiceResult.Fail)
                    return;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region public properties

        private static string GameInfoXml
        {
            get
            {
                // doc is shared with the game thread, so it is reloaded and read under its lock.
                lock (doc)
                {
                    CheckXMLFile();
                    // Reloaded first so the upload reflects the file, not stale in-memory state.
                    return doc.DocumentElement.InnerXml;
                }
            }
        }

        /// <summary>
        /// Returns the string of the game information's value
        /// </summary>
        private static string GetGameInformation(string name)
        {
            CheckXMLFile();

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // The first matching child wins. An absent name yields an empty string.
                if (node.Name.ToLower() == name.ToLower())
                    return node.InnerText;
            }
            return "";
        }

        #endregion

        #region public methods

        /// <summary>
        /// Saves incremental information based on name's contents (or creates an appropriate section in the xml
        /// if it doesnt exist)
        /// </summary>
        /// <param name="name">The name of the channel to save</param>
        public static void IncrementGameInformationCounter(string name)
        {
            lock (doc)
            {
                CheckXMLFile();

                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.Name.ToLower() == name.ToLower())
                    {
                        int val;
                        // A missing or non-numeric value parses as 0, so such a counter restarts at 1.
                        // At Int32.MaxValue the unchecked addition wraps to Int32.MinValue.
                        Int32.TryParse(node.InnerText, out val);
                        node.InnerText = (val + 1).ToString();
                        doc.Save(GlobalSetting.tempInformationPath);
                        return;
                    }
                }

                // The name becomes an element name, so it must be a valid XML name or CreateElement
                // throws.
                XmlElement element = doc.CreateElement(name);
                element.InnerText = "1";
                doc.DocumentElement.AppendChild(element);
                doc.Save(GlobalSetting.tempInformationPath);
            }
        }

        /// <summary>
        /// Increments a counter, indexing key.
        /// Count supports usages like: FPS counters, round clear counters, etc
        /// </summary>
        /// <param name="root">Root node of statistic</param>
        /// <param name="name">Name of statistic</param>
        /// <param name="key">Key/Value attributes for statistic</param>
        /// <param name="value">Value of statistic</param>
        public static void AverageGameInformationMultipleCounter(string root, string name, KeyValuePair<string, string> key, float value)
        {
            // Each call folds one sample into the Total, Count and Average kept for the entry
            // matching name and key under root.
            lock (doc)
                IncrementGameInformationMultipleCounter(root, name, key, true, value);
        }

        /// <summary>
        /// Increments a counter, indexing key.
        /// Count supports usages like: FPS counters, round clear counters, etc
        /// </summary>
        /// <param name="root">Root node of statistic</param>
        /// <param name="name">Name of statistic</param>
        /// <param name="key">Key/Value attributes for statistic</param>
        public static void IncrementGameInformationMultipleCounter(string root, string name, KeyValuePair<string, string> key)
        {
            // Adds one to a plain counter. A new entry starts at "1".
            lock (doc)
                IncrementGameInformationMultipleCounter(root, name, key, false, 1);
        }
        /// <summary>
        /// Performs the calculations
        /// </summary>
        private static void IncrementGameInformationMultipleCounter(string root, string name, KeyValuePair<string, string> key, bool average, float val)
        {
            // Layout is GameInformationRoot/root/name with attribute key.Key=key.Value. One name
            // can hold several entries told apart by the key's value.
            CheckXMLFile();

            XmlNode rootNode = null;

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name.ToLower() == root.ToLower())
                {
                    // There is no break, so if several children match, the last one is used.
                    rootNode = node;
                }
            }

            //if the root does not exist, create it
            if (rootNode == null)
            {
                rootNode = doc.CreateElement(root);
                doc.DocumentElement.AppendChild(rootNode);
            }

            //if the root's child (and appropriate attribute) exists, exit;
            else
            {
                foreach (XmlNode node in rootNode)
                {
                    if (node.Name.ToLower() == name.ToLower())
                        foreach (XmlAttribute att in node.Attributes)
                        {
                            // Attribute names compare case-insensitively, attribute values
                            // exactly.
                            if (att.Name.ToLower() == key.Key.ToLower()
                                && att.Value == key.Value)
                            {
                                if (average)
                                {
                                    bool hasAverage = false;
                                    bool hasCount = false;
                                    bool hasTotal = false;

                                    float total = 0;
                                    int count = 1;

                                    // Total is updated before Count and Count before Average,
                                    // because the average divides the new total by the new count.
                                    // Total 30, Count 2 and sample 12 give Total 42, Count 3,
                                    // Average 14.
                                    foreach (XmlNode child in node.ChildNodes)
                                        if (child.Name == "Total")
                                        {
                                            hasTotal = true;
                                            float.TryParse(child.InnerText, out total);
                                            total += val;
                                            child.InnerText = total.ToString();
                                        }
                                    if (!hasTotal)
                                    {
                                        XmlNode totalNode = doc.CreateElement("Total");
                                        totalNode.InnerText = val.ToString();
                                        node.AppendChild(totalNode);
                                    }

                                    foreach (XmlNode child in node.ChildNodes)
                                        if (child.Name == "Count")
                                        {
                                            hasCount = true;
                                            // A non-numeric Count parses as 0 and becomes 1.
                                            int.TryParse(child.InnerText, out count);
                                            count++;
                                            child.InnerText = count.ToString();
                                        }
                                    if (!hasCount)
                                    {
                                        XmlNode countNode = doc.CreateElement("Count");
                                        countNode.InnerText = "1";
                                        node.AppendChild(countNode);
                                    }

                                    foreach (XmlNode child in node.ChildNodes)
                                        if (child.Name == "Average")
                                        {
                                            hasAverage = true;
                                            child.InnerText = (total / count).ToString();
                                        }
                                    if (!hasAverage)
                                    {
                                        XmlNode averageNode = doc.CreateElement("Average");
                                        averageNode.InnerText = val.ToString();
                                        node.AppendChild(averageNode);
                                    }
                                }
                                else
                                {
                                    int count;
                                    // A non-numeric value parses as 0, so the counter restarts at
                                    // 1.
                                    int.TryParse(node.InnerText, out count);
                                    node.InnerText = (count + 1).ToString();
                                }
                                doc.Save(GlobalSetting.tempInformationPath);
                                return;
                            }
                        }
                }
            }

            {
                // Reached when root is new or no child matches both name and key. A new averaged
                // entry starts with Count 1 and Total and Average equal to the sample.
                XmlElement element = doc.CreateElement(name);
                if (average)
                {
                    XmlElement totalEle = doc.CreateElement("Total");
                    totalEle.InnerText = val.ToString();
                    XmlElement averageEle = doc.CreateElement("Average");
                    averageEle.InnerText = val.ToString();
                    XmlElement countEle = doc.CreateElement("Count");
                    countEle.InnerText = "1";
                    element.AppendChild(totalEle);
                    element.AppendChild(averageEle);
                    element.AppendChild(countEle);
                }
                else
                {
                    element.InnerText = val.ToString();
                }
                // key.Key must be a valid XML name, otherwise CreateAttribute throws.
                XmlAttribute elemKey = doc.CreateAttribute(key.Key);
                elemKey.Value = key.Value;
                element.Attributes.Append(elemKey);
                rootNode.AppendChild(element);
                doc.Save(GlobalSetting.tempInformationPath);
            }
        }

        /// <summary>
        /// Saves (or updates) a piece of information
        /// </summary>
        /// <param name="name">name of channel to save</param>
        /// <param name="value">value of channel to save</param>
        private static void SaveGameInformation(string name, string value)
        {
            CheckXMLFile();

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name.ToLower() == name.ToLower())
                {
                    // Replaces the value outright. An absent name gets a new element.
                    node.InnerText = value;
                    doc.Save(GlobalSetting.tempInformationPath);
                    return;
                }
            }

            XmlElement element = doc.CreateElement(name);
            element.InnerText = value;
            doc.DocumentElement.AppendChild(element);
            doc.Save(GlobalSetting.tempInformationPath);
        }

        #endregion

        #region private properties
        private static XmlDocument XmlDocument
        {
            get
            {
                InitializeXmlDocument();
                return doc;
            }
        }
        #endregion
        #region private methods

        /// <summary>
        /// Loads the information into an XmlDocument
        /// </summary>
        private static void InitializeXmlDocument()
        {
            XmlTextReader reader = null;
            try
            {
                // Only XmlException is caught and answered with a reset. A missing or locked file
                // throws to the caller.
                reader = new XmlTextReader(GlobalSetting.tempInformationPath);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.Read();

                doc.Load(reader);
                reader.Close();
            }
            catch (XmlException)
            {
                reader.Close();
                ResetQueue();
            }
        }

        /// <summary>
        /// Deletes the temporary information queue file
        /// and initializes a blank one in its place
        /// </summary>
        public static void ResetQueue()
        {
            // Overwrites info.xml with an empty GameInformationRoot, discarding every statistic.
            lock (doc)
            {
                XmlTextWriter writer =
                    new XmlTextWriter(GlobalSetting.tempInformationPath, null);

                writer.WriteStartDocument();            //the temporary game information file is now
                writer.WriteStartElement("GameInformationRoot"); //setup to be inserted with productive information
                writer.WriteEndElement();//End GameInformationRoot element
                writer.WriteEndDocument();
                writer.Close();
                InitializeXmlDocument();
            }
        }

        /// <summary>
        /// Checks for the existance of the temporary information file
        /// and creates a blank one if one is not found. Also loads the
        /// information into an Xml Document (regardless of status)
        /// </summary>
        private static void CheckXMLFile()
        {
            if (!File.Exists(GlobalSetting.tempInformationPath))
            {
                ResetQueue();
            }
            // Reloads even when the file exists, so each update starts from disk.
            InitializeXmlDocument();
        }

        #endregion
    }
}
