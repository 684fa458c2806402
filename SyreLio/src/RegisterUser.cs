/*
 * Registers this machine once. A background thread generates a GUID, sends it to the web service
 * with the ComputerInformation XML, and stores it locally only when the service reports Success.
 */
using System;
using SyreLio.WebService;
using System.Threading;
using System.Windows.Forms;

namespace SyreLio
{
    public class RegisterUser
    {
        public static void Register()
        {
            if (!GuidRegistering.IsRegistered)
                new Thread(new ThreadStart(AsyncRegisterUser)).Start();
        }

        private static void AsyncRegisterUser()
        {
            try
            {
                string guid = GuidRegistering.GenerateNewGuid();
                RalretraGamesWebService ws = new RalretraGamesWebService();
                ws.Timeout = GlobalSetting.webserviceTimeout;
                WebServiceResult result = ws.RegisterUser(guid, ComputerInformation.ComputerInfo);
                // On Fail or any exception nothing is stored, so the next Register call tries
                // again with a new GUID.
                if (result == WebServiceResult.Success)
                    GuidRegistering.RegisterNewGuid(guid);
            }
            catch (Exception)
            {
            }
        }
    }
}
