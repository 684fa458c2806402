using System;
using System.IO;
using System.Threading;
using System.Xml;
using SyreLio.WebService;

namespace SyreLio
{
    /// <summary>
    /// Queues player feedback in feedback.xml and uploads it in the background. The static doc
    /// mirrors the file and is reloaded before each read or change.
    /// </summary>
    public class Feedback
    {
        private static XmlDocument doc = new XmlDocument();
        private static object _lock = new object();

        #region public methods

        /// <summary>
        /// Async Send all feedback up to the webservice
        /// </summary>
        public static void Send()
        {
            // HasFeedback reloads doc from disk and each enqueue saves it, so EnqueuedXml on the
            // send thread reads the file as it stands. A send starts only when at least one Feed
            // element is queued.
            if (HasFeedback)
                new Thread(new ThreadStart(AsyncSendAllFeedback)).Start();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Actually sends the feedback to the web service
        /// then removes the sent messages from the xml file on success
        /// </summary>
        private static void AsyncSendAllFeedback()
        {
            // Serializes sends so two threads do not upload and then clear the same queue.
            lock (_lock)
            {
                string enqueuedXml;
                int sent;
                // doc is shared with the game thread, so it is read and changed under its own lock.
                lock (doc)
                {
                    enqueuedXml = EnqueuedXml;
                    sent = doc.DocumentElement.ChildNodes.Count;
                }
                try
                {
                    RalretraGamesWebService ws = new RalretraGamesWebService();
                    ws.Timeout = GlobalSetting.webserviceTimeout;
                    WebServiceResult result = ws.SendFeedback(GuidRegistering.CurrentGuid, GlobalSetting.gameId, enqueuedXml);
                    // Any result other than Fail counts as delivered. On Fail or an exception the
                    // file is left as it is for a later Send.
                    if (result == WebServiceResult.Fail)
                        return;
                }
                catch (Exception)
                { return; }

                // Runs only after delivery and removes only the messages sent, so one enqueued
                // during the upload stays queued.
                lock (doc)
                {
                    CheckXMLFile();
                    for (int i = 0; i < sent && doc.DocumentElement.HasChildNodes; i++)
                        doc.DocumentElement.RemoveChild(doc.DocumentElement.FirstChild);
                    doc.Save(GlobalSetting.tempFeedbackPath);
                }
            }
        }

        private static XmlDocument XmlDocument
        {
            get
            {
                InitializeXmlDocument();
                return doc;
            }
        }

        /// <summary>
        /// Deletes the temporary feedback queue file
        /// and initializes a blank one in its place
        /// </summary>
        public static void ResetQueue()
        {
            // Overwrites any existing file with an empty FeedbackRoot, dropping every queued
            // message.
            lock (doc)
            {
                XmlTextWriter writer =
                    new XmlTextWriter(GlobalSetting.tempFeedbackPath, null);

                writer.WriteStartDocument();
                writer.WriteStartElement("FeedbackRoot");
                writer.WriteEndElement();//End FeedbackRoot element
                writer.WriteEndDocument();
                writer.Close();
                // Reloads so doc matches the blank file.
                InitializeXmlDocument();
            }
        }

        /// <summary>
        /// Loads temporary information file into an xmldocument
        /// </summary>
        private static void InitializeXmlDocument()
        {
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(GlobalSetting.tempFeedbackPath);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.Read();

                doc.Load(reader);
                reader.Close();
            }
            catch (Exception)
            {
                reader.Close();
                ResetQueue();
            }
        }

        /// <summary>
        /// Checks for the existance of the feedback file
        /// and automatically builds it if it doesnt exist
        /// </summary>
        private static void CheckXMLFile()
        {
            if (!File.Exists(GlobalSetting.tempFeedbackPath))
            {
                ResetQueue();
            }
            // Reloads even when the file exists, so each change starts from the file's current
            // content.
            InitializeXmlDocument();
        }

        /// <summary>
        /// Compiles a feedback element into xml format
        /// </summary>
        private static XmlElement CreateXmlElement(FeedType type)
        {
            XmlElement element = doc.CreateElement("Feed");
            XmlAttribute att = doc.CreateAttribute("Type");
            // The enum's numeric value is stored, so renaming a FeedType member keeps old entries
            // readable but renumbering changes their meaning.
            att.Value = ((int)type).ToString();
            element.Attributes.Append(att);
            return element;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Returns all of the inner xml found
        /// in all FeedbackRoot channels
        /// </summary>
        public static string EnqueuedXml
        {
            get { return doc.DocumentElement.InnerXml; }
        }

        /// <summary>
        /// Returns true if the feedback file has saved xml information
        /// in it, and false if it does not
        /// </summary>
        public static bool HasFeedback
        {
            get { lock (doc) return XmlDocument.DocumentElement.HasChildNodes; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Enqueues a message of FeedType type with
        /// information containing message
        /// </summary>
        /// <param name="feedType">The type of FeedType that is being enqueued</param>
        /// <param name="message">The message being sent</param>
        public static void EnqueueMessage(FeedType feedType, string message)
        {
            lock (doc)
            {
                CheckXMLFile();
                XmlElement element = CreateXmlElement(feedType);
                element.InnerText = message;

                doc.DocumentElement.AppendChild(element);
                // Saved at once so the message survives the process exiting before Send.
                doc.Save(GlobalSetting.tempFeedbackPath);
            }
        }
        #endregion
    }
}
