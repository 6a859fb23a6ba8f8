using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace SymbolFinder.Taltenia
{
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class contentelement
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class enumerateWordlistsRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class getWordlistInfoRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class createWordlistRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class overwriteWordlistRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class destroyWordlistRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class renameWordlistRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class getWordlistEntriesRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class insertWordlistEntryRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class updateWordlistEntryRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class removeWordlistEntryRequest
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class wordlistinfo
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class getWordlistInfoResponse
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class createWordlistResponse
   {
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class getWordlistEntriesResponse
   {
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void enumerateWordlistsCompletedEventHandler(object sender, enumerateWordlistsCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class enumerateWordlistsCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal enumerateWordlistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void getWordlistInfoCompletedEventHandler(object sender, getWordlistInfoCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class getWordlistInfoCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal getWordlistInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void createWordlistCompletedEventHandler(object sender, createWordlistCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class createWordlistCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal createWordlistCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void overwriteWordlistCompletedEventHandler(object sender, overwriteWordlistCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class overwriteWordlistCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal overwriteWordlistCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void destroyWordlistCompletedEventHandler(object sender, destroyWordlistCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class destroyWordlistCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal destroyWordlistCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void renameWordlistCompletedEventHandler(object sender, renameWordlistCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class renameWordlistCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal renameWordlistCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void getWordlistEntriesCompletedEventHandler(object sender, getWordlistEntriesCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class getWordlistEntriesCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal getWordlistEntriesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void insertWordlistEntryCompletedEventHandler(object sender, insertWordlistEntryCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class insertWordlistEntryCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal insertWordlistEntryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void updateWordlistEntryCompletedEventHandler(object sender, updateWordlistEntryCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class updateWordlistEntryCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal updateWordlistEntryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
   [GeneratedCode("System.Web.Services", "4.0.30319.1")]
   public delegate void removeWordlistEntryCompletedEventHandler(object sender, removeWordlistEntryCompletedEventArgs e);
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough, DesignerCategory("code")]
   public class removeWordlistEntryCompletedEventArgs : AsyncCompletedEventArgs
   {
      internal removeWordlistEntryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
      {
      }
   }
}
