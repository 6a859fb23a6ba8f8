// Stand-in for the outside local SOAP symbolisation service, which cannot be had here. It listens
// on 127.0.0.1 at the port it is given and answers textToCML and conceptToSymbol from the request,
// in the message shapes that the symbolisationBinding proxy's attributes produce.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using clbridgelinkerLib;
using SymbolFinder.Taltenia;

namespace Symbolisation
{
	public class SymbolisationService : IDisposable
	{
		private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

		private readonly HttpListener _listener = new HttpListener();
		private readonly Dictionary<string, XmlSerializer[]> _serializers = new Dictionary<string, XmlSerializer[]>();
		private readonly string _graphicsFolder;

		/// <summary>
		/// Starts answering at http://127.0.0.1:port/symbolisation. The symbols are the images in
		/// the bridge linker's WidRes\graphics_co folder.
		/// </summary>
		public SymbolisationService(int port)
		{
			_graphicsFolder = Path.Combine(Path.Combine(Path.GetDirectoryName(new Uri(typeof(BridgeLinker).Assembly.CodeBase).LocalPath), "WidRes"), "graphics_co");
			foreach (string operation in new string[] { "textToCML", "conceptToSymbol" })
			{
				_serializers[operation] = CreateSerializers(typeof(symbolisationBinding).GetMethod(operation));
			}
			// The prefix also matches the client's path, which has no closing slash.
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/symbolisation/");
			_listener.Start();
			_listener.BeginGetContext(OnRequest, null);
		}

		public void Dispose()
		{
			_listener.Close();
		}

		/// <summary>
		/// Builds the serializers the proxy builds from its attributes: the bare request element
		/// in, the return element out.
		/// </summary>
		private static XmlSerializer[] CreateSerializers(MethodInfo method)
		{
			ParameterInfo parameter = method.GetParameters()[0];
			XmlReflectionMember request = new XmlReflectionMember();
			request.MemberName = parameter.Name;
			request.MemberType = parameter.ParameterType;
			request.XmlAttributes = new XmlAttributes(parameter);
			XmlReflectionMember reply = new XmlReflectionMember();
			reply.MemberName = method.Name + "Result";
			reply.MemberType = method.ReturnType;
			reply.XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes);
			XmlReflectionImporter importer = new XmlReflectionImporter();
			return XmlSerializer.FromMappings(new XmlMapping[]
			{
				importer.ImportMembersMapping(method.Name, null, new XmlReflectionMember[] { request }, false),
				importer.ImportMembersMapping(method.Name + "Response", null, new XmlReflectionMember[] { reply }, false)
			});
		}

		private void OnRequest(IAsyncResult asyncResult)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.EndGetContext(asyncResult);
				_listener.BeginGetContext(OnRequest, null);
			}
			catch (Exception)
			{
				// The listener was closed.
				return;
			}

			byte[] answer;
			try
			{
				string action = context.Request.Headers["SOAPAction"].Trim('"');
				XmlSerializer[] serializers = _serializers[action.Substring(action.LastIndexOf('/') + 1)];
				object[] parameters;
				using (XmlReader reader = XmlReader.Create(context.Request.InputStream))
				{
					reader.ReadStartElement("Envelope", SOAP_NAMESPACE);
					reader.MoveToContent();
					reader.ReadStartElement("Body", SOAP_NAMESPACE);
					parameters = (object[])serializers[0].Deserialize(reader);
				}

				object result;
				if (parameters[0] is symboliserTextInput)
				{
					result = TextToCml((symboliserTextInput)parameters[0]);
				}
				else
				{
					result = ConceptToSymbol((conceptToSymbolRequest)parameters[0]);
				}
				answer = Envelope(writer => serializers[1].Serialize(writer, new object[] { result }));
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 500;
				answer = Envelope(writer =>
				{
					writer.WriteStartElement("soap", "Fault", SOAP_NAMESPACE);
					writer.WriteElementString("faultcode", "soap:Client");
					writer.WriteElementString("faultstring", e.Message);
					writer.WriteEndElement();
				});
			}

			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}

		private static byte[] Envelope(Action<XmlWriter> writeBody)
		{
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartElement("soap", "Envelope", SOAP_NAMESPACE);
				writer.WriteStartElement("soap", "Body", SOAP_NAMESPACE);
				writeBody(writer);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return stream.ToArray();
		}

		/// <summary>
		/// Splits the text into sentences and words: one paragraph, one sentence per sentence and
		/// one map per word with one concept code. A text without words gives no body.
		/// </summary>
		private static cml TextToCml(symboliserTextInput input)
		{
			List<cs> sentences = new List<cs>();
			foreach (string sentence in Regex.Split(input.text, "[.!?]"))
			{
				List<object> maps = new List<object>();
				foreach (Match word in Regex.Matches(sentence, @"\w+('\w+)*"))
				{
					cmap map = new cmap();
					map.text = word.Value;
					map.cc = new conceptcode[] { new conceptcode() };
					map.cc[0].code = input.options.Items[0] + ":" + word.Value.ToLowerInvariant();
					maps.Add(map);
				}
				if (maps.Count > 0)
				{
					cs cmlSentence = new cs();
					cmlSentence.Items = maps.ToArray();
					sentences.Add(cmlSentence);
				}
			}

			cml result = new cml();
			if (sentences.Count > 0)
			{
				cp paragraph = new cp();
				paragraph.cs = sentences.ToArray();
				result.body = new cmlBody();
				result.body.Items = new cp[] { paragraph };
			}
			return result;
		}

		/// <summary>
		/// Answers each concept with its word's image in the symbol folder, or a blank symbol when
		/// there is none.
		/// </summary>
		private symbol[][] ConceptToSymbol(conceptToSymbolRequest request)
		{
			symbol[][] symbols = new symbol[request.concept.Length][];
			for (int i = 0; i < symbols.Length; i++)
			{
				string word = request.concept[i].code.Substring(request.concept[i].code.IndexOf(':') + 1);
				symbol symbol = new symbol();
				symbol.main = File.Exists(Path.Combine(_graphicsFolder, word + ".png")) ? @"graphics\" + word + ".png" : @"graphics\blank.sym";
				symbols[i] = new symbol[] { symbol };
			}
			return symbols;
		}
	}
}
