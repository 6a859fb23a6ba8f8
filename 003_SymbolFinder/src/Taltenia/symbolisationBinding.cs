using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace SymbolFinder.Taltenia
{
   [GeneratedCode("System.Web.Services", "4.0.30319.1"), DebuggerStepThrough]
   [DesignerCategory("code"), WebServiceBinding(Name="symbolisationBinding", Namespace="http://www.taltenia.com/taltenia")]
   public class symbolisationBinding : SoapHttpClientProtocol
   {
      [SoapDocumentMethod("https://ws.alvenia.com/symbolisation/textToCML", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlElement("textToCMLResponse", Namespace="http://www.taltenia.com/taltenia")]
      public cml textToCML([XmlElement(Namespace="http://www.taltenia.com/taltenia")] symboliserTextInput textToCMLRequest)
      {
         object[] results = this.Invoke("textToCML", new object[]
         {
            textToCMLRequest
         });
         return (cml)results[0];
      }
      [SoapDocumentMethod("https://ws.alvenia.com/symbolisation/conceptToSymbol", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)][return: XmlArray("conceptToSymbolResponse", Namespace="http://www.taltenia.com/taltenia"), XmlArrayItem("symbols", typeof(symbol[]), Form=XmlSchemaForm.Unqualified, IsNullable=false), XmlArrayItem("symbol", typeof(symbol), Form=XmlSchemaForm.Unqualified, IsNullable=false, NestingLevel=1)]
      public symbol[][] conceptToSymbol([XmlElement(Namespace="http://www.taltenia.com/taltenia")] conceptToSymbolRequest conceptToSymbolRequest)
      {
         object[] results = this.Invoke("conceptToSymbol", new object[]
         {
            conceptToSymbolRequest
         });
         return (symbol[][])results[0];
      }
   }
}
