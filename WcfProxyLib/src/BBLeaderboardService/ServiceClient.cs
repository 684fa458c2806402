using System;
using WcfDataSync;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace WcfProxyLib.BBLeaderboardService
{
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class ServiceClient : ClientBase<Service>, Service
    {
        public ServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public int Calculate(Operation op, int a, int b)
        {
            return base.Channel.Calculate(op, a, b);
        }

        public void Constructor(string userName, string password, string dataSource, string databaseName)
        {
            base.Channel.Constructor(userName, password, dataSource, databaseName);
        }

        public string ConnectToSQLAzureAdoDemo()
        {
            return base.Channel.ConnectToSQLAzureAdoDemo();
        }

        public TopScoreList GetUpdateTopScoreList(DateTime currentVersion)
        {
            return base.Channel.GetUpdateTopScoreList(currentVersion);
        }

        public bool SendScore(TopScoreEntry score)
        {
            return base.Channel.SendScore(score);
        }

        public bool VerifyLeaderboardAccess(UniqueIDDataSet input)
        {
            return base.Channel.VerifyLeaderboardAccess(input);
        }
    }
}
