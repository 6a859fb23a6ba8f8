using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace SymbolFinder.Taltenia
{
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class accountID
   {
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public string account;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public string key;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class symboliserTextInput
   {
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public accountID creds;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public symboliserParseOptions options;
      [XmlArray(Form=XmlSchemaForm.Unqualified), XmlArrayItem("wordlist", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
      public string[] wordlists;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public string text;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class symboliserParseOptions
   {
      [XmlElement("language", typeof(language), Form=XmlSchemaForm.Unqualified), XmlChoiceIdentifier("ItemsElementName")]
      public language[] Items;
      [XmlElement("ItemsElementName"), XmlIgnore]
      public ItemsChoiceType[] ItemsElementName;
      [XmlAttribute]
      public bool collapseWhitespace;
      [XmlAttribute]
      public bool generateBlankAlternatives;
      [XmlAttribute]
      public bool allowRecursiveAltlists;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, XmlType(Namespace="http://www.taltenia.com/taltenia", IncludeInSchema=false)]
   public enum ItemsChoiceType
   {
      language
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public enum language
   {
      WG5,
      English_UK
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class symboliserRenderOptions
   {
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public string basesize;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public bool coloredSymbols;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public symset symset;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public string languageLevel;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public symboliserQualifierOptions qualifierOptions;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class symboliserQualifierOptions
   {
      [XmlAttribute]
      public bool showPlurals;
      [XmlAttribute]
      public bool showSuperlatives;
      [XmlAttribute]
      public bool showTenses;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public enum symset
   {
      Widrebus
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class cml
   {
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public cmlBody body;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class cmlBody
   {
      [XmlElement("cp", Form=XmlSchemaForm.Unqualified)]
      public cp[] Items;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class cp
   {
      [XmlElement("cs", Form=XmlSchemaForm.Unqualified)]
      public cs[] cs;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class cs
   {
      [XmlElement("altlist", typeof(altlist), Form=XmlSchemaForm.Unqualified), XmlElement("cmap", typeof(cmap), Form=XmlSchemaForm.Unqualified)]
      public object[] Items;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class altlist
   {
      [XmlElement("calt", Form=XmlSchemaForm.Unqualified)]
      public calt[] calt;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class calt
   {
      [XmlElement("cmap", Form=XmlSchemaForm.Unqualified)]
      public cmap[] Items;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class cmap
   {
      [XmlElement("cc", Form=XmlSchemaForm.Unqualified)]
      public conceptcode[] cc;
      [XmlAttribute]
      public string text;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class conceptcode
   {
      [XmlAttribute]
      public string code;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class conceptToSymbolRequest
   {
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public accountID creds;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public symboliserRenderOptions options;
      [XmlArray(Form=XmlSchemaForm.Unqualified), XmlArrayItem("wordlist", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
      public string[] wordlists;
      [XmlElement("concept", Form=XmlSchemaForm.Unqualified)]
      public conceptcode[] concept;
      [XmlElement(Form=XmlSchemaForm.Unqualified)]
      public imagePathFormat pathFormat;
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public enum imagePathFormat
   {
      LocalPath
   }
   [GeneratedCode("System.Xml", "4.0.30319.1"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://www.taltenia.com/taltenia")]
   public class symbol
   {
      [XmlAttribute]
      public string main;
      [XmlAttribute]
      public string top;
      [XmlAttribute]
      public string fullleft;
      [XmlAttribute]
      public string fullright;
      [XmlAttribute]
      public string topleft;
      [XmlAttribute]
      public string topright;
      [XmlAttribute]
      public string bottomleft;
      [XmlAttribute]
      public string bottomright;
   }
}
