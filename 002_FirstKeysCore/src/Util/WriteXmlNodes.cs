/*
 * Writes typed settings as child elements of parent, the counterpart of ReadXmlNodes. Each
 * WriteValue overload creates one element named nodeName from doc, fills its text and appends it
 * after parent's existing children, with the overload picked by the value's type. Values go out in
 * the forms the readers parse back: bool and int ToString, enum member names, and one child
 * element per array or list entry.
 */
using FirstKeysCore.Activities;
using FirstKeysCore.GapFinder;
using System;
using System.Collections.Generic;
using System.Xml;

namespace FirstKeysCore.Util
{
    class WriteXmlNodes
    {
        public static void  WriteValue(XmlDocument doc, XmlElement parent, string nodeName, bool value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            // bool.ToString gives "True" or "False", which Boolean.Parse in the reader accepts.
            propertyElement.InnerText = value.ToString();
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, int value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            propertyElement.InnerText = value.ToString();
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, String value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            propertyElement.InnerText = value;
            parent.AppendChild(propertyElement);
        }

        /// <summary>
        /// Each entry becomes a &lt;boolean&gt; child in order; the reader takes children in order
        /// without checking names, and an empty array writes an empty element that reads back
        /// leaving the default untouched.
        /// </summary>
        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, bool[] value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
           
            foreach(bool b in value)
            {
                XmlElement childElement = doc.CreateElement("boolean");
                childElement.InnerText = b.ToString();
                propertyElement.AppendChild(childElement);
            }
            parent.AppendChild(propertyElement);
        }

        /// <summary>
        /// Each string becomes an &lt;Item&gt; child in list order, and the reader appends these to
        /// the list it is given.
        /// </summary>
        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, List<String> value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);

            foreach (String s in value)
            {
                XmlElement childElement = doc.CreateElement("Item");
                childElement.InnerText = s;
                propertyElement.AppendChild(childElement);
            }
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, ShowKeys value)
        {
            // Enum.GetName turns ShowKeys.Gaps into "Gaps", the name form that Enum.Parse reads
            // back.
            XmlElement propertyElement = doc.CreateElement(nodeName);
            //we are writing the ShowKeys enum as a string so it is more readable for the user
            propertyElement.InnerText = Enum.GetName(typeof(ShowKeys), value);
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, GapStyle value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            //we are writing the GapStyle enum as a string so it is more readable for the user
            propertyElement.InnerText = Enum.GetName(typeof(GapStyle), value);
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, GapFinderIds value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            //we are writing the GapFinderIds enum as a string so it is more readable for the user
            propertyElement.InnerText = Enum.GetName(typeof(GapFinderIds), value);
            parent.AppendChild(propertyElement);
        }

        public static void WriteValue(XmlDocument doc, XmlElement parent, string nodeName, SoundEffects value)
        {
            XmlElement propertyElement = doc.CreateElement(nodeName);
            //we are writing the SoundEffects enum as a string so it is more readable for the user
            propertyElement.InnerText = Enum.GetName(typeof(SoundEffects), value);
            parent.AppendChild(propertyElement);
        }

        /// <summary>
        /// Writes one element per dictionary entry, key in the attributeName attribute and value as
        /// text, in the dictionary's enumeration order. Keys go out as given while ReadAttributes
        /// upper-cases them, so "en" reads back as "EN". An empty dictionary writes nothing at all,
        /// not even a wrapper element.
        /// </summary>
        public static void WriteAttributes(XmlDocument doc, XmlElement parent, String nodeName, String attributeName, Dictionary<String, String> values)
        {
            foreach (String key in values.Keys)
            {
                XmlElement element = doc.CreateElement(nodeName);
                XmlAttribute attr = doc.CreateAttribute(attributeName);
                attr.Value = key;
                element.Attributes.Append(attr);
                element.InnerText = values[key];
                parent.AppendChild(element);
            }
        }
    }
}
