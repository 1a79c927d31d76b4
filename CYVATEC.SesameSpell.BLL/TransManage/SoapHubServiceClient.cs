// Client proxy for the translation hub's SOAP service (ISoapHubService, declared in
// SoapHubServiceRef.cs), in the shape svcutil generates. The endpoint comes from the
// <system.serviceModel><client> entry for contract "TransManage.ISoapHubService".
// The four data contracts are here only so that the interface and AgileTask compile;
// no code reads any member of them, so they are empty.
namespace CYVATEC.SesameSpell.BLL.TransManage {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgileProject", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.AgileCore")]
    [System.SerializableAttribute()]
    public partial class AgileProject : object {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LargeHtmlAgileProject", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.AgileCore")]
    [System.SerializableAttribute()]
    public partial class LargeHtmlAgileProject : object {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DownloadFileInfo", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.AgileCore")]
    [System.SerializableAttribute()]
    public partial class DownloadFileInfo : object {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="XLFSeg", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.Converter")]
    [System.SerializableAttribute()]
    public partial class XLFSeg : object {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SoapHubServiceClient : System.ServiceModel.ClientBase<ISoapHubService>, ISoapHubService {
        
        public SoapHubServiceClient() {
        }
        
        public int DoWork(int x, int y) {
            return base.Channel.DoWork(x, y);
        }
        
        public string GetServiceHostAddress() {
            return base.Channel.GetServiceHostAddress();
        }
        
        public string SendFile(string fileName, byte[] fileData, bool isAppend) {
            return base.Channel.SendFile(fileName, fileData, isAppend);
        }
        
        public DownloadFileInfo GetFile(string fileName, long offset, long length) {
            return base.Channel.GetFile(fileName, offset, length);
        }
        
        public bool CreateProjectRepo(string projectId) {
            return base.Channel.CreateProjectRepo(projectId);
        }
        
        public string GetAtsKey() {
            return base.Channel.GetAtsKey();
        }
        
        public System.Collections.Generic.List<string> Translate(System.Collections.Generic.List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey) {
            return base.Channel.Translate(srcTexts, srcLangCode, tgtLangCode, atsKey);
        }
        
        public System.Collections.Generic.List<string> TranslateLargeHtml(System.Collections.Generic.List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey) {
            return base.Channel.TranslateLargeHtml(srcTexts, srcLangCode, tgtLangCode, atsKey);
        }
        
        public string TranslateKsoap(string srcTextsInline, string srcLangCode, string tgtLangCode, string atsKey) {
            return base.Channel.TranslateKsoap(srcTextsInline, srcLangCode, tgtLangCode, atsKey);
        }
        
        public System.Collections.Generic.List<string> DetectLangCodeAndTranslate(System.Collections.Generic.List<string> srcTexts, string tgtLangCode, string atsKey) {
            return base.Channel.DetectLangCodeAndTranslate(srcTexts, tgtLangCode, atsKey);
        }
        
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_Translate(System.Collections.Generic.List<string> srcTexts, string srcLangCode, System.Collections.Generic.List<string> tgtLangCodes, string companyKey, string domain, System.Collections.Generic.List<string> usertabs, string owner, string atsKey) {
            return base.Channel.DYT_Translate(srcTexts, srcLangCode, tgtLangCodes, companyKey, domain, usertabs, owner, atsKey);
        }
        
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_TranslateLargeHtml(System.Collections.Generic.List<string> srcTexts, string srcLangCode, System.Collections.Generic.List<string> tgtLangCodes, string companyKey, string domain, System.Collections.Generic.List<string> usertabs, string owner, string atsKey) {
            return base.Channel.DYT_TranslateLargeHtml(srcTexts, srcLangCode, tgtLangCodes, companyKey, domain, usertabs, owner, atsKey);
        }
        
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_TranslateLargeHtmlpost(LargeHtmlAgileProject project, string ClientId, System.Collections.Generic.List<string> tgtLangCodes) {
            return base.Channel.DYT_TranslateLargeHtmlpost(project, ClientId, tgtLangCodes);
        }
        
        public bool AnalyzeSource(AgileProject project) {
            return base.Channel.AnalyzeSource(project);
        }
        
        public long AnalyzeSourceCount(AgileProject project) {
            return base.Channel.AnalyzeSourceCount(project);
        }
        
        public long CountCharsOrWords(AgileProject project) {
            return base.Channel.CountCharsOrWords(project);
        }
        
        public AgileProject ProcessAgileProject(AgileProject project) {
            return base.Channel.ProcessAgileProject(project);
        }
        
        public AgileProject ProcessAgileProjectAndGetBiFile(AgileProject project) {
            return base.Channel.ProcessAgileProjectAndGetBiFile(project);
        }
        
        public string Test() {
            return base.Channel.Test();
        }
        
        public int GetTokNum(string srcText, string langCode) {
            return base.Channel.GetTokNum(srcText, langCode);
        }
    }
}
