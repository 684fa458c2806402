using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using FeedbackService;
using Microsoft.Win32;
using SyreLio;
using Xunit;

/// <summary>
/// Registration and uploads against the feedback service's stand-in, started on this machine by
/// each test.
/// </summary>
public class FeedbackServiceTests : IDisposable
{
    private const int Port = 18765;
    /// <summary>
    /// The registry key under HKEY_CURRENT_USER whose GUID value holds the registration. The tests
    /// read it back to learn whether registration completed.
    /// </summary>
    private const string GuidKey = @"SOFTWARE\Ralretra\RalretraGames";
    private readonly string folder = Path.Combine(Path.GetTempPath(), "feedback-service-" + Guid.NewGuid());

    public FeedbackServiceTests()
    {
        // A game names the service in its App.config (applicationSettings), which Mono reads from
        // the entry assembly's config; a test host has no entry assembly, so the setting is given
        // here.
        var settings = (ApplicationSettingsBase)typeof(Feedback).Assembly.GetType("SyreLio.Properties.Settings").GetProperty("Default").GetValue(null);
        settings["SyreLio_localhost_RalretraGamesWebService"] = "http://127.0.0.1:" + Port + "/RalretraGamesWebService.asmx";
        // With false, DeleteSubKeyTree does nothing when the key is absent.
        Registry.CurrentUser.DeleteSubKeyTree(GuidKey, false);
    }

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(GuidKey, false);
        Feedback.ResetQueue();
        GameInformation.ResetQueue();
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    private static string StoredGuid
    {
        get
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(GuidKey))
                return key == null ? null : (string)key.GetValue("GUID");
        }
    }

    private static string Register()
    {
        RegisterUser.Register();
        // Register returns before the GUID is stored, so this waits until the registry has it.
        Wait.Until(() => StoredGuid != null);
        return StoredGuid;
    }

    [Fact]
    public void RegisterStoresTheGuidOnlyOnceTheServiceHasIt()
    {
        // With nothing listening on the port, registration cannot reach a service, and a second
        // later the registry still holds no GUID.
        RegisterUser.Register();
        Thread.Sleep(1000);
        Assert.Null(StoredGuid);

        using (new FeedbackServer(Port, folder))
        {
            string guid = Register();
            XElement report = XElement.Load(Path.Combine(folder, guid, "ComputerInformation.xml"));
            // The service saved the hardware report under the GUID's folder. It carries the
            // computer's name and the operating system caption read at registration.
            Assert.Equal(Environment.MachineName, (string)report.Element("Win32_ComputerSystem").Element("Name"));
            Assert.NotNull(report.Element("Win32_OperatingSystem").Element("Caption"));
        }
    }

    [Fact]
    public void SendDeliversTheQueueAndEmptiesItButKeepsItOnFail()
    {
        Feedback.ResetQueue();
        Feedback.EnqueueMessage(FeedType.Bug, "Crash on level 2");
        Feedback.EnqueueMessage(FeedType.Suggestion, "More levels");

        using (var service = new FeedbackServer(Port, folder))
        {
            // Not registered: the service answers Fail.
            Feedback.Send();
            Wait.Until(() => service.Calls == 1);
            Thread.Sleep(500);
            Assert.True(Feedback.HasFeedback);

            string guid = Register();
            Feedback.Send();
            string received = Path.Combine(folder, guid, "feedback.xml");
            Wait.Until(() => File.Exists(received));
            // A successful send empties the local queue file. Waiting for that ensures the
            // delivered file is complete before it is read.
            Wait.Until(() => !XElement.Load(GlobalSetting.tempFeedbackPath).HasElements);
            // Each kind is stored by its number: Bug is 0 and Suggestion is 1.
            Assert.Equal(new[] { "0:Crash on level 2", "1:More levels" },
                XElement.Load(received).Elements("Feed").Select(f => (string)f.Attribute("Type") + ":" + f.Value));
        }
        Assert.False(Feedback.HasFeedback);
    }

    [Fact]
    public void AMessageQueuedWhileTheUploadRunsStaysQueued()
    {
        Feedback.ResetQueue();
        Feedback.EnqueueMessage(FeedType.Bug, "Crash on level 2");

        // A service that answers only once the game has queued another message.
        using (var service = new HttpListener())
        {
            service.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            service.Start();
            Feedback.Send();
            // GetContext blocks until the upload arrives, so the Comment message is queued while
            // that upload is still unanswered.
            HttpListenerContext upload = service.GetContext();
            Feedback.EnqueueMessage(FeedType.Comment, "Nice music");
            byte[] answer = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body>"
                + "<SendFeedbackResponse xmlns='http://www.ralretra.example'><SendFeedbackResult>Success</SendFeedbackResult></SendFeedbackResponse></soap:Body></soap:Envelope>");
            upload.Response.ContentType = "text/xml; charset=utf-8";
            upload.Response.OutputStream.Write(answer, 0, answer.Length);
            upload.Response.Close();
            // After the Success answer, only the message that was sent leaves the queue, so the
            // count drops from two to one.
            Wait.Until(() => XElement.Load(GlobalSetting.tempFeedbackPath).Elements().Count() < 2);
        }
        Assert.Equal(new[] { "Nice music" }, XElement.Load(GlobalSetting.tempFeedbackPath).Elements("Feed").Select(f => f.Value));
    }

    [Fact]
    public void CountersKeepEveryIncrementWhileStatisticsUpload()
    {
        GameInformation.ResetQueue();
        using (new FeedbackServer(Port, folder))
        {
            Register();
            // 300 increments with a send on every tenth (i = 0, 10, ..., 290), so 30 uploads run
            // between the increments.
            for (int i = 0; i < 300; i++)
            {
                GameInformation.IncrementGameInformationCounter("GamesStarted");
                if (i % 10 == 0)
                    GameInformation.Send();
            }
        }
        // The local file still holds all 300 after the uploads, so sending does not reset the
        // counter, and no increment is lost while an upload runs.
        Assert.Equal("300", (string)XElement.Load(GlobalSetting.tempInformationPath).Element("GamesStarted"));
    }

    [Fact]
    public void PlayStatisticsAreSentOnlyOnceRegistered()
    {
        GameInformation.ResetQueue();
        GameInformation.IncrementGameInformationCounter("GamesStarted");

        using (var service = new FeedbackServer(Port, folder))
        {
            GameInformation.Send();
            Thread.Sleep(1000);
            // Unlike feedback, unregistered statistics make no call at all.
            Assert.Equal(0, service.Calls);

            string guid = Register();
            GameInformation.Send();
            string received = Path.Combine(folder, guid, "info.xml");
            Wait.Until(() => File.Exists(received));
            Assert.Equal(XElement.Load(GlobalSetting.tempInformationPath).Nodes().Select(n => n.ToString()),
                XElement.Load(received).Nodes().Select(n => n.ToString()));
        }
    }
}
