// STAND-IN for the feedback web service that SyreLio's WebService/Reference.cs calls: the SOAP 1.1
// service of namespace http://www.ralretra.example with RegisterUser, SendFeedback and
// UpdateGameInformation, each answering a WebServiceResult (Success or Fail). It keeps what it is
// sent in a folder a person can read, one subfolder per registered GUID:
//   ComputerInformation.xml  the hardware report given at registration
//   feedback.xml             every feedback message received, in order
//   info.xml                 the play statistics last received
// Usage: mono FeedbackService.exe PORT [FOLDER]   (listens on http://127.0.0.1:PORT/)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FeedbackService
{
    public class FeedbackServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://www.ralretra.example";

        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        /// <summary>How many calls have been answered.</summary>
        public int Calls;

        public FeedbackServer(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            string folder = args.Length > 1 ? args[1] : "feedback-service-data";
            new FeedbackServer(int.Parse(args[0]), folder);
            Console.WriteLine("Feedback service stand-in on port " + args[0] + ", keeping data in " + Path.GetFullPath(folder));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }

                string method = null, result;
                try
                {
                    XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    method = call.Name.LocalName;
                    result = Handle(method, name => (string)call.Element(Ns + name)) ? "Success" : "Fail";
                }
                catch (Exception e)
                {
                    Console.WriteLine((method ?? "request") + ": Fail (" + e.Message + ")");
                    result = "Fail";
                }
                Answer(context.Response, method ?? "Unknown", result);
                Interlocked.Increment(ref Calls);
            }
        }

        private bool Handle(string method, Func<string, string> parameter)
        {
            string guid = parameter("guid");
            string user = Path.Combine(folder, Guid.Parse(guid).ToString());
            if (method == "RegisterUser")
            {
                XElement report = XElement.Parse(parameter("informationXml"));
                Directory.CreateDirectory(user);
                report.Save(Path.Combine(user, "ComputerInformation.xml"));
                Console.WriteLine("RegisterUser " + guid + ": " + report.ToString(SaveOptions.DisableFormatting));
                return true;
            }
            if (!Directory.Exists(user))
            {
                Console.WriteLine(method + " " + guid + ": Fail (not registered)");
                return false;
            }
            string gameId = parameter("gameId");
            if (method == "SendFeedback")
            {
                XElement received = Fragment("FeedbackRoot", parameter("feedbackXml"));
                string path = Path.Combine(user, "feedback.xml");
                XElement kept = File.Exists(path) ? XElement.Load(path) : new XElement("FeedbackRoot");
                foreach (XElement feed in received.Elements())
                    kept.Add(new XElement(feed.Name, new XAttribute("GameId", gameId ?? ""), feed.Attributes(), feed.Nodes()));
                kept.Save(path);
                Console.WriteLine("SendFeedback " + guid + " game " + gameId + ": " + received.ToString(SaveOptions.DisableFormatting));
                return true;
            }
            if (method == "UpdateGameInformation")
            {
                XElement info = Fragment("GameInformationRoot", parameter("gameInfoXml"));
                info.SetAttributeValue("GameId", gameId);
                info.Save(Path.Combine(user, "info.xml"));
                Console.WriteLine("UpdateGameInformation " + guid + " game " + gameId + ": " + info.ToString(SaveOptions.DisableFormatting));
                return true;
            }
            throw new NotSupportedException("no operation " + method);
        }

        /// <summary>The clients send the content of their root element, which may hold several elements.</summary>
        private static XElement Fragment(string root, string xml)
        {
            return XElement.Parse("<" + root + ">" + xml + "</" + root + ">");
        }

        private static void Answer(HttpListenerResponse response, string method, string result)
        {
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Ns + (method + "Response"), new XElement(Ns + (method + "Result"), result))));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
