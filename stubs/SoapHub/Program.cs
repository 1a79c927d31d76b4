// Stand-in for the translation hub (ISoapHubService, a SOAP service of another product),
// not the real hub. It answers only the two operations the BLL calls, GetAtsKey and
// Translate, under the same contract name, namespace and SOAP actions, over basicHttpBinding.
// Its "translation" is the input text marked with the target language, e.g. "[en] 你好".
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;

namespace SoapHub
{
    [ServiceContract(Name = "ISoapHubService", Namespace = "http://tempuri.org/")]
    public interface ISoapHubService
    {
        [OperationContract(Action = "http://tempuri.org/ISoapHubService/GetAtsKey", ReplyAction = "http://tempuri.org/ISoapHubService/GetAtsKeyResponse")]
        string GetAtsKey();

        [OperationContract(Action = "http://tempuri.org/ISoapHubService/Translate", ReplyAction = "http://tempuri.org/ISoapHubService/TranslateResponse")]
        List<string> Translate(List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SoapHubService : ISoapHubService
    {
        private readonly HashSet<string> keys = new HashSet<string>();

        public string GetAtsKey()
        {
            string key = Guid.NewGuid().ToString("N");
            lock (keys) keys.Add(key);
            return key;
        }

        public List<string> Translate(List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey)
        {
            var result = new List<string>();
            bool known;
            lock (keys) known = atsKey != null && keys.Contains(atsKey);
            if (!known || srcTexts == null)
                return result;
            foreach (string text in srcTexts)
                result.Add("[" + tgtLangCode + "] " + text);
            return result;
        }
    }

    public static class Program
    {
        public const string DefaultAddress = "http://127.0.0.1:8733/SoapHubService";

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(new SoapHubService(), new Uri(address));
            host.AddServiceEndpoint(typeof(ISoapHubService), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : DefaultAddress;
            Open(address);
            Console.WriteLine("SoapHub listening on " + address);
            Console.Out.Flush();
            // Runs until the process is stopped (SIGTERM, Ctrl-C); needs no stdin.
            new ManualResetEvent(false).WaitOne();
            return 0;
        }
    }
}
