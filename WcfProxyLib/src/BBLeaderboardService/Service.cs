using System;
using WcfDataSync;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace WcfProxyLib.BBLeaderboardService
{
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [ServiceContractAttribute(Namespace="", ConfigurationName="BBLeaderboardService.Service")]
    public interface Service
    {
        [OperationContractAttribute(Action="urn:Service/Calculate", ReplyAction="urn:Service/CalculateResponse")]
        int Calculate(Operation op, int a, int b);

        [OperationContractAttribute(Action="urn:Service/Constructor", ReplyAction="urn:Service/ConstructorResponse")]
        void Constructor(string userName, string password, string dataSource, string databaseName);

        [OperationContractAttribute(Action="urn:Service/ConnectToSQLAzureAdoDemo", ReplyAction="urn:Service/ConnectToSQLAzureAdoDemoResponse")]
        string ConnectToSQLAzureAdoDemo();

        [OperationContractAttribute(Action="urn:Service/GetUpdateTopScoreList", ReplyAction="urn:Service/GetUpdateTopScoreListResponse")]
        TopScoreList GetUpdateTopScoreList(System.DateTime currentVersion);

        [OperationContractAttribute(Action="urn:Service/SendScore", ReplyAction="urn:Service/SendScoreResponse")]
        bool SendScore(TopScoreEntry score);

        [OperationContractAttribute(Action="urn:Service/VerifyLeaderboardAccess", ReplyAction="urn:Service/VerifyLeaderboardAccessResponse")]
        bool VerifyLeaderboardAccess(UniqueIDDataSet input);
    }
}
