using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace lanviNix.Webservice.Tools
{
    /// <summary>
    /// Read helpers for service XML. Apart from an invalid GetBoolean fallback, they catch their
    /// own errors, log them to the console and return a fallback, so a bad reply yields default
    /// values instead of an exception.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Returns a copy in which every element and attribute keeps only its local name, so
        /// lookups by plain name work on namespaced replies. A null input gives an element named
        /// "null", never null.
        /// </summary>
        public static XElement WithoutNameSpaces(this XElement element)
        {
            if (element == null)
            {
                return new XElement("null");
            }
            // Text and other non-element nodes are reused as they are. LINQ to XML copies nodes
            // that already have a parent, so the source tree is left unchanged.
            return new XElement(
                element.Name.LocalName,
                element.Nodes().Select(e => e.NodeType == System.Xml.XmlNodeType.Element ? (e as XElement)?.WithoutNameSpaces() ?? new XElement("null") : e),
                // Namespace declarations are dropped. Two attributes with the same local name in
                // different namespaces would collide here and throw InvalidOperationException.
                element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new XAttribute(a.Name.LocalName, a.Value))
            );
        }

        /// <summary>
        /// Gets a value from an XML element.
        /// </summary>
        /// <param name="element">The XML element to get the value from.</param>
        /// <param name="name">The name of the element to get the value from.</param>
        /// <param name="value">The value of the element.</param>
        public static bool TryGetValue(this XElement element, string name, out string value)
        {
            // Assigned first so the out value is empty on every false return.
            value = string.Empty;

            try
            {
                if (element == null)
                {
                    return false;
                }
                // A missing child also returns true with an empty value, so true only means the
                // element was not null.
                value = element.Element(name)?.Value ?? string.Empty;
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an element from an XML element.
        /// </summary>
        /// <param name="element">The XML element to get the element from.</param>
        /// <param name="name">The name of the element to get.</param>
        public static XElement GetElement(this XElement element, string name)
        {
            try
            {
                if (element == null)
                {
                    // Never returns null. A missing parent or child yields a new detached element
                    // with the requested name, so chained reads fall back to their defaults.
                    return new XElement(name);
                }
                
                return element.Element(name) ?? new XElement(name);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while getting the element '{name}': {ex.Message}");
                return new XElement(name);
            }
        }

        /// <summary>
        /// Parses a boolean value from an XML element.
        /// </summary>
        /// <param name="element">The XML element to parse the boolean value from.</param>
        /// <param name="name">The name of the element to parse the boolean value from.</param>
        /// <param name="fallback">The fallback value to use if the element does not contain a valid boolean value.</param>
        public static bool GetBoolean(this XElement element, string name, string fallback = "false")
        {
            try
            {
                if (element == null)
                {
                    throw new ArgumentNullException(nameof(element));
                }   
                if (string.IsNullOrWhiteSpace(name))
                {
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
                }
                // A missing child uses the fallback text. bool.TryParse ignores case and
                // surrounding white space but rejects "1" and "0".
                string value = element.Element(name)?.Value ?? fallback;
                if (!bool.TryParse(value, out bool result))
                {
                    throw new FormatException($"The value '{value}' is not a valid boolean.");
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while parsing the boolean value: {ex.Message}");
                // The fallback must be "true" or "false" in any case. Anything else makes
                // bool.Parse throw out of this method.
                return bool.Parse(fallback);
            }
        }

        /// <summary>
        /// Parses an integer value from an XML element.
        /// </summary>
        /// <param name="element">The XML element to parse the integer value from.</param>
        /// <param name="name">The name of the element to parse the integer value from.</param>
        /// <param name="fallback">The fallback value to use if the element does not contain a valid integer value.</param>
        public static int GetInt(this XElement element, string name, int fallback = 0)
        {
            try
            {
                if (element == null)
                {
                    return fallback;
                }
                if (string.IsNullOrWhiteSpace(name))
                {
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
                }
                string value = element.Element(name)?.Value;
                
                // Missing, empty or white-space values return the fallback without logging.
                if (string.IsNullOrWhiteSpace(value))
                {
                    return fallback;
                }
                
                // Parses with the current culture. An overflow such as "3000000000" or a decimal
                // such as "2.5" fails, is logged and gives the fallback.
                if (!int.TryParse(value, out int result))
                {
                    throw new FormatException($"The value '{value}' is not a valid integer.");
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while parsing the integer value: {ex.Message}");
                return fallback;
            }
        }

        /// <summary>
        /// Parses a double value from an XML element.
        /// </summary>
        /// <param name="element">The XML element to parse the double value from.</param>
        /// <param name="name">The name of the element to parse the double value from.</param>
        /// <param name="fallback">The fallback value to use if the element does not contain a valid double value.</param>
        public static double GetDouble(this XElement element, string name, double fallback = 0.0)
        {
            try
            {
                if (element == null)
                {
                    return fallback;
                }
                // A missing child becomes the fallback written in invariant form, so it parses
                // back to the same value. An empty child fails parsing and is logged.
                string value = element.Element(name)?.Value ?? fallback.ToString(CultureInfo.InvariantCulture);
                // With the invariant culture, "1.5" and "1e3" parse. "1,5" and "1,234.5" fail,
                // because Float allows no thousands separators.
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
                {
                    throw new FormatException($"The value '{value}' is not a valid double.");
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while parsing the double value: {ex.Message}");
                return fallback;
            }
        }

        /// <summary>
        /// Gets a string value from an XML element.
        /// </summary>
        /// <param name="element">The XML element to get the string value from.</param>
        /// <param name="name">The name of the element to get the string value from.</param>
        /// <param name="fallback">The fallback value to use if the element does not contain a string value.</param>
        public static string GetString(this XElement element, string name, string fallback = "")
        {
            try
            {
                if (element == null)
                {
                    return fallback;
                }
                // Only a missing child gives the fallback. A present but empty child returns "".
                return element.Element(name)?.Value ?? fallback;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred while getting the string value: {ex.Message}");
                return fallback;
            }
        }
    }
}
