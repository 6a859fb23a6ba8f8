using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace SymbolFinder.Taltenia
{
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough]
   [DesignerCategory("code"), WebServiceBinding(Name="wordlistManagerBinding", Namespace="http://www.taltenia.com/taltenia"), XmlInclude(typeof(contentelement))]
   public class wordlistManagerBinding : SoapHttpClientProtocol
   {
      private SendOrPostCallback enumerateWordlistsOperationCompleted;
      private SendOrPostCallback getWordlistInfoOperationCompleted;
      private SendOrPostCallback createWordlistOperationCompleted;
      private SendOrPostCallback overwriteWordlistOperationCompleted;
      private SendOrPostCallback destroyWordlistOperationCompleted;
      private SendOrPostCallback renameWordlistOperationCompleted;
      private SendOrPostCallback getWordlistEntriesOperationCompleted;
      private SendOrPostCallback insertWordlistEntryOperationCompleted;
      private SendOrPostCallback updateWordlistEntryOperationCompleted;
      private SendOrPostCallback removeWordlistEntryOperationCompleted;
      private bool useDefaultCredentialsSetExplicitly;
      public wordlistManagerBinding()
      {
         this.Url = "https://ws.alvenia.com/wordlistManager";
         if (this.IsLocalFileSystemWebService(this.Url))
         {
            this.UseDefaultCredentials = true;
            this.useDefaultCredentialsSetExplicitly = false;
         }
         else
         {
            this.useDefaultCredentialsSetExplicitly = true;
         }
      }
      public new string Url
      {
         get
         {
            return base.Url;
         }
         set
         {
            if (this.IsLocalFileSystemWebService(base.Url) && !this.useDefaultCredentialsSetExplicitly && !this.IsLocalFileSystemWebService(value))
            {
               base.UseDefaultCredentials = false;
            }
            base.Url = value;
         }
      }
      public new bool UseDefaultCredentials
      {
         get
         {
            return base.UseDefaultCredentials;
         }
         set
         {
            base.UseDefaultCredentials = value;
            this.useDefaultCredentialsSetExplicitly = true;
         }
      }
      public event enumerateWordlistsCompletedEventHandler enumerateWordlistsCompleted;
      public event getWordlistInfoCompletedEventHandler getWordlistInfoCompleted;
      public event createWordlistCompletedEventHandler createWordlistCompleted;
      public event overwriteWordlistCompletedEventHandler overwriteWordlistCompleted;
      public event destroyWordlistCompletedEventHandler destroyWordlistCompleted;
      public event renameWordlistCompletedEventHandler renameWordlistCompleted;
      public event getWordlistEntriesCompletedEventHandler getWordlistEntriesCompleted;
      public event insertWordlistEntryCompletedEventHandler insertWordlistEntryCompleted;
      public event updateWordlistEntryCompletedEventHandler updateWordlistEntryCompleted;
      public event removeWordlistEntryCompletedEventHandler removeWordlistEntryCompleted;
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/enumerateWordlists", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlArray("enumerateWordlistsResponse", Namespace="http://www.taltenia.com/taltenia"), XmlArrayItem("wordlist", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
      public wordlistinfo[] enumerateWordlists([XmlElement(Namespace="http://www.taltenia.com/taltenia")] enumerateWordlistsRequest enumerateWordlistsRequest)
      {
         object[] results = this.Invoke("enumerateWordlists", new object[]
         {
            enumerateWordlistsRequest
         });
         return (wordlistinfo[])results[0];
      }
      public void enumerateWordlistsAsync(enumerateWordlistsRequest enumerateWordlistsRequest)
      {
         this.enumerateWordlistsAsync(enumerateWordlistsRequest, null);
      }
      public void enumerateWordlistsAsync(enumerateWordlistsRequest enumerateWordlistsRequest, object userState)
      {
         if (this.enumerateWordlistsOperationCompleted == null)
         {
            this.enumerateWordlistsOperationCompleted = new SendOrPostCallback(this.OnenumerateWordlistsOperationCompleted);
         }
         this.InvokeAsync("enumerateWordlists", new object[]
         {
            enumerateWordlistsRequest
         }, this.enumerateWordlistsOperationCompleted, userState);
      }
      private void OnenumerateWordlistsOperationCompleted(object arg)
      {
         if (this.enumerateWordlistsCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.enumerateWordlistsCompleted(this, new enumerateWordlistsCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/getWordlistInfo", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("getWordlistInfoResponse", Namespace="http://www.taltenia.com/taltenia")]
      public getWordlistInfoResponse getWordlistInfo([XmlElement(Namespace="http://www.taltenia.com/taltenia")] getWordlistInfoRequest getWordlistInfoRequest)
      {
         object[] results = this.Invoke("getWordlistInfo", new object[]
         {
            getWordlistInfoRequest
         });
         return (getWordlistInfoResponse)results[0];
      }
      public void getWordlistInfoAsync(getWordlistInfoRequest getWordlistInfoRequest)
      {
         this.getWordlistInfoAsync(getWordlistInfoRequest, null);
      }
      public void getWordlistInfoAsync(getWordlistInfoRequest getWordlistInfoRequest, object userState)
      {
         if (this.getWordlistInfoOperationCompleted == null)
         {
            this.getWordlistInfoOperationCompleted = new SendOrPostCallback(this.OngetWordlistInfoOperationCompleted);
         }
         this.InvokeAsync("getWordlistInfo", new object[]
         {
            getWordlistInfoRequest
         }, this.getWordlistInfoOperationCompleted, userState);
      }
      private void OngetWordlistInfoOperationCompleted(object arg)
      {
         if (this.getWordlistInfoCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.getWordlistInfoCompleted(this, new getWordlistInfoCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/createWordlist", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("createWordlistResponse", Namespace="http://www.taltenia.com/taltenia")]
      public createWordlistResponse createWordlist([XmlElement(Namespace="http://www.taltenia.com/taltenia")] createWordlistRequest createWordlistRequest)
      {
         object[] results = this.Invoke("createWordlist", new object[]
         {
            createWordlistRequest
         });
         return (createWordlistResponse)results[0];
      }
      public void createWordlistAsync(createWordlistRequest createWordlistRequest)
      {
         this.createWordlistAsync(createWordlistRequest, null);
      }
      public void createWordlistAsync(createWordlistRequest createWordlistRequest, object userState)
      {
         if (this.createWordlistOperationCompleted == null)
         {
            this.createWordlistOperationCompleted = new SendOrPostCallback(this.OncreateWordlistOperationCompleted);
         }
         this.InvokeAsync("createWordlist", new object[]
         {
            createWordlistRequest
         }, this.createWordlistOperationCompleted, userState);
      }
      private void OncreateWordlistOperationCompleted(object arg)
      {
         if (this.createWordlistCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.createWordlistCompleted(this, new createWordlistCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/overwriteWordlist", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("overwriteWordlistResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string overwriteWordlist([XmlElement(Namespace="http://www.taltenia.com/taltenia")] overwriteWordlistRequest overwriteWordlistRequest)
      {
         object[] results = this.Invoke("overwriteWordlist", new object[]
         {
            overwriteWordlistRequest
         });
         return (string)results[0];
      }
      public void overwriteWordlistAsync(overwriteWordlistRequest overwriteWordlistRequest)
      {
         this.overwriteWordlistAsync(overwriteWordlistRequest, null);
      }
      public void overwriteWordlistAsync(overwriteWordlistRequest overwriteWordlistRequest, object userState)
      {
         if (this.overwriteWordlistOperationCompleted == null)
         {
            this.overwriteWordlistOperationCompleted = new SendOrPostCallback(this.OnoverwriteWordlistOperationCompleted);
         }
         this.InvokeAsync("overwriteWordlist", new object[]
         {
            overwriteWordlistRequest
         }, this.overwriteWordlistOperationCompleted, userState);
      }
      private void OnoverwriteWordlistOperationCompleted(object arg)
      {
         if (this.overwriteWordlistCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.overwriteWordlistCompleted(this, new overwriteWordlistCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/destroyWordlist", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("destroyWordlistResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string destroyWordlist([XmlElement(Namespace="http://www.taltenia.com/taltenia")] destroyWordlistRequest destroyWordlistRequest)
      {
         object[] results = this.Invoke("destroyWordlist", new object[]
         {
            destroyWordlistRequest
         });
         return (string)results[0];
      }
      public void destroyWordlistAsync(destroyWordlistRequest destroyWordlistRequest)
      {
         this.destroyWordlistAsync(destroyWordlistRequest, null);
      }
      public void destroyWordlistAsync(destroyWordlistRequest destroyWordlistRequest, object userState)
      {
         if (this.destroyWordlistOperationCompleted == null)
         {
            this.destroyWordlistOperationCompleted = new SendOrPostCallback(this.OndestroyWordlistOperationCompleted);
         }
         this.InvokeAsync("destroyWordlist", new object[]
         {
            destroyWordlistRequest
         }, this.destroyWordlistOperationCompleted, userState);
      }
      private void OndestroyWordlistOperationCompleted(object arg)
      {
         if (this.destroyWordlistCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.destroyWordlistCompleted(this, new destroyWordlistCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/renameWordlist", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("renameWordlistResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string renameWordlist([XmlElement(Namespace="http://www.taltenia.com/taltenia")] renameWordlistRequest renameWordlistRequest)
      {
         object[] results = this.Invoke("renameWordlist", new object[]
         {
            renameWordlistRequest
         });
         return (string)results[0];
      }
      public void renameWordlistAsync(renameWordlistRequest renameWordlistRequest)
      {
         this.renameWordlistAsync(renameWordlistRequest, null);
      }
      public void renameWordlistAsync(renameWordlistRequest renameWordlistRequest, object userState)
      {
         if (this.renameWordlistOperationCompleted == null)
         {
            this.renameWordlistOperationCompleted = new SendOrPostCallback(this.OnrenameWordlistOperationCompleted);
         }
         this.InvokeAsync("renameWordlist", new object[]
         {
            renameWordlistRequest
         }, this.renameWordlistOperationCompleted, userState);
      }
      private void OnrenameWordlistOperationCompleted(object arg)
      {
         if (this.renameWordlistCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.renameWordlistCompleted(this, new renameWordlistCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/getWordlistEntries", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("getWordlistEntriesResponse", Namespace="http://www.taltenia.com/taltenia")]
      public getWordlistEntriesResponse getWordlistEntries([XmlElement(Namespace="http://www.taltenia.com/taltenia")] getWordlistEntriesRequest getWordlistEntriesRequest)
      {
         object[] results = this.Invoke("getWordlistEntries", new object[]
         {
            getWordlistEntriesRequest
         });
         return (getWordlistEntriesResponse)results[0];
      }
      public void getWordlistEntriesAsync(getWordlistEntriesRequest getWordlistEntriesRequest)
      {
         this.getWordlistEntriesAsync(getWordlistEntriesRequest, null);
      }
      public void getWordlistEntriesAsync(getWordlistEntriesRequest getWordlistEntriesRequest, object userState)
      {
         if (this.getWordlistEntriesOperationCompleted == null)
         {
            this.getWordlistEntriesOperationCompleted = new SendOrPostCallback(this.OngetWordlistEntriesOperationCompleted);
         }
         this.InvokeAsync("getWordlistEntries", new object[]
         {
            getWordlistEntriesRequest
         }, this.getWordlistEntriesOperationCompleted, userState);
      }
      private void OngetWordlistEntriesOperationCompleted(object arg)
      {
         if (this.getWordlistEntriesCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.getWordlistEntriesCompleted(this, new getWordlistEntriesCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/insertWordlistEntry", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("insertWordlistEntryResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string insertWordlistEntry([XmlElement(Namespace="http://www.taltenia.com/taltenia")] insertWordlistEntryRequest insertWordlistEntryRequest)
      {
         object[] results = this.Invoke("insertWordlistEntry", new object[]
         {
            insertWordlistEntryRequest
         });
         return (string)results[0];
      }
      public void insertWordlistEntryAsync(insertWordlistEntryRequest insertWordlistEntryRequest)
      {
         this.insertWordlistEntryAsync(insertWordlistEntryRequest, null);
      }
      public void insertWordlistEntryAsync(insertWordlistEntryRequest insertWordlistEntryRequest, object userState)
      {
         if (this.insertWordlistEntryOperationCompleted == null)
         {
            this.insertWordlistEntryOperationCompleted = new SendOrPostCallback(this.OninsertWordlistEntryOperationCompleted);
         }
         this.InvokeAsync("insertWordlistEntry", new object[]
         {
            insertWordlistEntryRequest
         }, this.insertWordlistEntryOperationCompleted, userState);
      }
      private void OninsertWordlistEntryOperationCompleted(object arg)
      {
         if (this.insertWordlistEntryCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.insertWordlistEntryCompleted(this, new insertWordlistEntryCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/updateWordlistEntry", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("updateWordlistEntryResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string updateWordlistEntry([XmlElement(Namespace="http://www.taltenia.com/taltenia")] updateWordlistEntryRequest updateWordlistEntryRequest)
      {
         object[] results = this.Invoke("updateWordlistEntry", new object[]
         {
            updateWordlistEntryRequest
         });
         return (string)results[0];
      }
      public void updateWordlistEntryAsync(updateWordlistEntryRequest updateWordlistEntryRequest)
      {
         this.updateWordlistEntryAsync(updateWordlistEntryRequest, null);
      }
      public void updateWordlistEntryAsync(updateWordlistEntryRequest updateWordlistEntryRequest, object userState)
      {
         if (this.updateWordlistEntryOperationCompleted == null)
         {
            this.updateWordlistEntryOperationCompleted = new SendOrPostCallback(this.OnupdateWordlistEntryOperationCompleted);
         }
         this.InvokeAsync("updateWordlistEntry", new object[]
         {
            updateWordlistEntryRequest
         }, this.updateWordlistEntryOperationCompleted, userState);
      }
      private void OnupdateWordlistEntryOperationCompleted(object arg)
      {
         if (this.updateWordlistEntryCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.updateWordlistEntryCompleted(this, new updateWordlistEntryCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      [SoapDocumentMethod("https://ws.alvenia.com/wordlistManager/removeWordlistEntry", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("removeWordlistEntryResponse", Namespace="http://www.taltenia.com/taltenia")]
      public string removeWordlistEntry([XmlElement(Namespace="http://www.taltenia.com/taltenia")] removeWordlistEntryRequest removeWordlistEntryRequest)
      {
         object[] results = this.Invoke("removeWordlistEntry", new object[]
         {
            removeWordlistEntryRequest
         });
         return (string)results[0];
      }
      public void removeWordlistEntryAsync(removeWordlistEntryRequest removeWordlistEntryRequest)
      {
         this.removeWordlistEntryAsync(removeWordlistEntryRequest, null);
      }
      public void removeWordlistEntryAsync(removeWordlistEntryRequest removeWordlistEntryRequest, object userState)
      {
         if (this.removeWordlistEntryOperationCompleted == null)
         {
            this.removeWordlistEntryOperationCompleted = new SendOrPostCallback(this.OnremoveWordlistEntryOperationCompleted);
         }
         this.InvokeAsync("removeWordlistEntry", new object[]
         {
            removeWordlistEntryRequest
         }, this.removeWordlistEntryOperationCompleted, userState);
      }
      private void OnremoveWordlistEntryOperationCompleted(object arg)
      {
         if (this.removeWordlistEntryCompleted != null)
         {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            this.removeWordlistEntryCompleted(this, new removeWordlistEntryCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
         }
      }
      public new void CancelAsync(object userState)
      {
         base.CancelAsync(userState);
      }
      private bool IsLocalFileSystemWebService(string url)
      {
         if (url == null || url == string.Empty)
         {
            return false;
         }
         Uri uri = new Uri(url);
         return uri.Port >= 1024 && string.Compare(uri.Host, "localHost", StringComparison.OrdinalIgnoreCase) == 0;
      }
   }
}
