/*
 * Reads typed settings back from XML. Each ReadValue overload selects the first node matching the
 * XPath nodeName relative to currentNode and converts its inner text, while ReadAttribute reads an
 * attribute of currentNode itself; if nothing is found the caller's default is returned. The
 * overload is chosen at compile time by the type of the default argument, so the default also
 * decides how the text is parsed. The text forms match what WriteXmlNodes writes: True/False,
 * integers, enum names and lists of child elements.
 */
using FirstKeysCore.Activities;
using FirstKeysCore.GapFinder;
using System;
using System.Collections.Generic;
using System.Xml;

namespace FirstKeysCore.Util
{
    class ReadXmlNodes
    {
        /// <summary>
        /// Boolean.Parse accepts true or false in any case with surrounding whitespace; any other
        /// text, an empty element included, throws FormatException instead of giving the default.
        /// </summary>
        public static bool ReadValue(String nodeName, XmlNode currentNode, bool defaultValue)
        {
            //attempts to read value from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                return Boolean.Parse(foundNode.InnerText);
            }
            return defaultValue;
        }

        public static int ReadValue(String nodeName, XmlNode currentNode, int defaultValue)
        {
            //attempts to read value from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                // Empty, non-numeric or out-of-range text throws here; only the int attribute
                // reader below catches and falls back to the default.
                return Int32.Parse(foundNode.InnerText);
            }
            return defaultValue;
        }

        public static String ReadValue(String nodeName, XmlNode currentNode, String defaultValue)
        {
            //attempts to read value from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            // An element that exists but has no text also gives the default, which no other
            // element reader does.
            if ((foundNode != null) && (foundNode.InnerText !=String.Empty))
            {
                return foundNode.InnerText;
            }
            return defaultValue;
        }

        public static bool[] ReadValue(String nodeName, XmlNode currentNode, bool[] defaultValue)
        {
            // No new array is made: child values overwrite defaultValue in document order,
            // whatever the children are named, so the caller's array changes and needs at least
            // one slot per child or IndexOutOfRangeException results. With a default of length 4
            // and children True, False, the result is True, False and the original third and
            // fourth entries.
            bool[] returnValue = defaultValue;
           
            //attempts to read value from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);
            if (foundNode != null)
            {
                int i = 0;
                foreach (XmlNode n in foundNode.ChildNodes)
                {
                    returnValue[i] = Boolean.Parse(n.InnerText);
                    i++;
                }
            }
            return returnValue;
        }


        public static List<String> ReadValue(String nodeName, XmlNode currentNode, List<String> defaultValue)
        {
            // Each child's text is appended to the list passed in, and that same list is returned
            // with its earlier entries first.
            List<String> returnValue = defaultValue;

            //attempts to read value from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);
            if (foundNode != null)
            {
                int i = 0;
                foreach (XmlNode n in foundNode.ChildNodes)
                {
                    returnValue.Add( n.InnerText);
                    i++;
                }
            }
            return returnValue;
        }

        public static ShowKeys ReadValue(String nodeName, XmlNode currentNode, ShowKeys defaultValue)
        {
            //attempts to read name of ShowKeys enum from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                String name = foundNode.InnerText;
                // Enum.Parse matches the name case-sensitively and throws ArgumentException for an
                // unknown name; it also accepts a number, so "1" gives Gaps.
                return (ShowKeys)Enum.Parse(typeof(ShowKeys), name);
            }
            return defaultValue;
        }

        public static GapStyle ReadValue(String nodeName, XmlNode currentNode, GapStyle defaultValue)
        {
            //attempts to read name of GapStyle enum from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                String name = foundNode.InnerText;
                return (GapStyle)Enum.Parse(typeof(GapStyle), name);
            }
            return defaultValue;
        }

        public static GapFinderIds ReadValue(String nodeName, XmlNode currentNode, GapFinderIds defaultValue)
        {
            //attempts to read name of GapFinderIds enum from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                String name = foundNode.InnerText;
                // Values are stored by member name, so renaming a GapFinderIds member stops files
                // holding the old name from loading.
                return (GapFinderIds)Enum.Parse(typeof(GapFinderIds), name);
            }
            return defaultValue;
        }

        public static SoundEffects ReadValue(String nodeName, XmlNode currentNode, SoundEffects defaultValue)
        {
            //attempts to read name of SoundEffects enum from node
            XmlNode foundNode = currentNode.SelectSingleNode(nodeName);

            if (foundNode != null)
            {
                String name = foundNode.InnerText;
                return (SoundEffects)Enum.Parse(typeof(SoundEffects), name);
            }
            return defaultValue;
        }

        /// <summary>
        /// Reads currentNode's own attribute, not a child's; Attributes is null on non-element
        /// nodes, so currentNode must be an element.
        /// </summary>
        public static String ReadAttribute(String attributeName, XmlNode currentNode, String defaultValue)
        {
            //attempts to read value from attribute
            if (currentNode.Attributes[attributeName] != null)
            {
                return currentNode.Attributes[attributeName].Value;
            }

            return defaultValue;
        }

        public static bool ReadAttribute(String attributeName, XmlNode currentNode, bool defaultValue)
        {
            //attempts to read value from attribute
            if (currentNode.Attributes[attributeName] != null)
            {
                return Boolean.Parse(currentNode.Attributes[attributeName].Value);
            }

            return defaultValue;
        }

        public static int ReadAttribute(String attributeName, XmlNode currentNode, int defaultValue)
        {
            //attempts to read value from attribute
            if (currentNode.Attributes[attributeName] != null)
            {
                // Unparsable text such as "abc" or "99999999999" gives defaultValue here rather
                // than throwing.
                try
                {
                    return Int32.Parse(currentNode.Attributes[attributeName].Value);
                }
                catch
                {
                    return defaultValue;
                }                
            }

            return defaultValue;
        }

        /// <summary>
        /// Maps each node matching nodeName to a pair: key is its attributeName value upper-cased,
        /// value its inner text, so &lt;X k="ab"&gt;cd&lt;/X&gt; gives "AB" to "cd". Every match
        /// needs the attribute, two keys equal after upper-casing make Add throw, and no match
        /// gives an empty dictionary.
        /// </summary>
        public static Dictionary<String, String> ReadAttributes(String nodeName, String attributeName, XmlNode currentNode)
        {
            Dictionary<String, String> dictionary = new Dictionary<string, string>();
            //attempts to read value from each matching node
            foreach (XmlNode n in currentNode.SelectNodes(nodeName))
            {
                dictionary.Add(n.Attributes[attributeName].Value.ToUpper(), n.InnerText);
            }
            return dictionary;
        }
    }
}
