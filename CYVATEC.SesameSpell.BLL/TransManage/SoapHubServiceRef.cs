namespace CYVATEC.SesameSpell.BLL.TransManage {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TagType", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.Converter")]
    public enum TagType : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Begin = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        End = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StandAlone = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserTagOperators", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.CorpusOperator")]
    public enum UserTagOperators : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AND = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OR = 1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgileProjectStatus", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.AgileCore")]
    public enum AgileProjectStatus : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Open = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Closed = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgileTaskStatus", Namespace="http://schemas.datacontract.org/2004/07/uTransHub.AgileCore")]
    public enum AgileTaskStatus : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Preprocessing = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Preprocessed = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PostEditing = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Postprocessing = 3,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Postprocessed = 4,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Closed = 5,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TransManage.ISoapHubService")]
    public interface ISoapHubService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/DoWork", ReplyAction="http://tempuri.org/ISoapHubService/DoWorkResponse")]
        int DoWork(int x, int y);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/GetServiceHostAddress", ReplyAction="http://tempuri.org/ISoapHubService/GetServiceHostAddressResponse")]
        string GetServiceHostAddress();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/SendFile", ReplyAction="http://tempuri.org/ISoapHubService/SendFileResponse")]
        string SendFile(string fileName, byte[] fileData, bool isAppend);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/GetFile", ReplyAction="http://tempuri.org/ISoapHubService/GetFileResponse")]
        DownloadFileInfo GetFile(string fileName, long offset, long length);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/CreateProjectRepo", ReplyAction="http://tempuri.org/ISoapHubService/CreateProjectRepoResponse")]
        bool CreateProjectRepo(string projectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/GetAtsKey", ReplyAction="http://tempuri.org/ISoapHubService/GetAtsKeyResponse")]
        string GetAtsKey();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/Translate", ReplyAction="http://tempuri.org/ISoapHubService/TranslateResponse")]
        System.Collections.Generic.List<string> Translate(System.Collections.Generic.List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/TranslateLargeHtml", ReplyAction="http://tempuri.org/ISoapHubService/TranslateLargeHtmlResponse")]
        System.Collections.Generic.List<string> TranslateLargeHtml(System.Collections.Generic.List<string> srcTexts, string srcLangCode, string tgtLangCode, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/TranslateKsoap", ReplyAction="http://tempuri.org/ISoapHubService/TranslateKsoapResponse")]
        string TranslateKsoap(string srcTextsInline, string srcLangCode, string tgtLangCode, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/DetectLangCodeAndTranslate", ReplyAction="http://tempuri.org/ISoapHubService/DetectLangCodeAndTranslateResponse")]
        System.Collections.Generic.List<string> DetectLangCodeAndTranslate(System.Collections.Generic.List<string> srcTexts, string tgtLangCode, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/DYT_Translate", ReplyAction="http://tempuri.org/ISoapHubService/DYT_TranslateResponse")]
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_Translate(System.Collections.Generic.List<string> srcTexts, string srcLangCode, System.Collections.Generic.List<string> tgtLangCodes, string companyKey, string domain, System.Collections.Generic.List<string> usertabs, string owner, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/DYT_TranslateLargeHtml", ReplyAction="http://tempuri.org/ISoapHubService/DYT_TranslateLargeHtmlResponse")]
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_TranslateLargeHtml(System.Collections.Generic.List<string> srcTexts, string srcLangCode, System.Collections.Generic.List<string> tgtLangCodes, string companyKey, string domain, System.Collections.Generic.List<string> usertabs, string owner, string atsKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/DYT_TranslateLargeHtmlpost", ReplyAction="http://tempuri.org/ISoapHubService/DYT_TranslateLargeHtmlpostResponse")]
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> DYT_TranslateLargeHtmlpost(LargeHtmlAgileProject project, string ClientId, System.Collections.Generic.List<string> tgtLangCodes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/AnalyzeSource", ReplyAction="http://tempuri.org/ISoapHubService/AnalyzeSourceResponse")]
        bool AnalyzeSource(AgileProject project);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/AnalyzeSourceCount", ReplyAction="http://tempuri.org/ISoapHubService/AnalyzeSourceCountResponse")]
        long AnalyzeSourceCount(AgileProject project);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/CountCharsOrWords", ReplyAction="http://tempuri.org/ISoapHubService/CountCharsOrWordsResponse")]
        long CountCharsOrWords(AgileProject project);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/ProcessAgileProject", ReplyAction="http://tempuri.org/ISoapHubService/ProcessAgileProjectResponse")]
        AgileProject ProcessAgileProject(AgileProject project);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/ProcessAgileProjectAndGetBiFile", ReplyAction="http://tempuri.org/ISoapHubService/ProcessAgileProjectAndGetBiFileResponse")]
        AgileProject ProcessAgileProjectAndGetBiFile(AgileProject project);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/Test", ReplyAction="http://tempuri.org/ISoapHubService/TestResponse")]
        string Test();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISoapHubService/GetTokNum", ReplyAction="http://tempuri.org/ISoapHubService/GetTokNumResponse")]
        int GetTokNum(string srcText, string langCode);
    }
}
