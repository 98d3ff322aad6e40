using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    using global::DBulkSigner.Dol;
    using Dol.SetUp;

    /// <summary>
    /// Class containing auxiliary methods.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Serialize object.
        /// </summary>
        /// <param name="input">Object to serialize.</param>
        /// <returns>string</returns>
        public static string Serialize(object input)
        {
            return SerializeWork(input);
        }

        /// <summary>
        /// Serialize object.
        /// </summary>
        /// <param name="input">Object to serialize.</param>
        /// <returns>string</returns>
        private static string SerializeWork(object input)
        {
            // A null input yields null rather than an empty XML document.
            if (input == null)
                return null;

            string result = null;

            try
            {
                var serializer = new XmlSerializer(input.GetType());
                var settings = new XmlWriterSettings();
                // UTF-16 with no byte order mark matches the StringWriter, whose own encoding
                // decides the declaration written in the XML header.
                settings.Encoding = new UnicodeEncoding(false, false);

                // Remove encoding specification for string and fix comment encoding problem
                using (var textWriter = new StringWriter())
                {
                    using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                    {
                        serializer.Serialize(xmlWriter, input);
                    }

                    // The result is read only after the XmlWriter is disposed, because disposing
                    // flushes any buffered output into the StringWriter.
                    result = textWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Deserialize string to object.
        /// </summary>
        /// <typeparam name="T">Type of resulting object.</typeparam>
        /// <param name="serializedString">String to deserialize.</param>
        /// <returns>T</returns>
        public static T Deserialize<T>(string serializedString)
        {
            return DeserializeWork<T>(serializedString);
        }

        /// <summary>
        /// Deserialize string to object.
        /// </summary>
        /// <typeparam name="T">Type of resulting object.</typeparam>
        /// <param name="serializedString">String to deserialize.</param>
        /// <returns>T</returns>
        private static T DeserializeWork<T>(string serializedString)
        {
            T result = default(T);

            // Both null and empty strings yield default(T), which is null for reference types,
            // instead of an exception.
            if (string.IsNullOrEmpty(serializedString))
                return result;

            try
            {
                var stringReader = new StringReader(serializedString);
                var serializer = new XmlSerializer(typeof(T));

                // Malformed XML or a root element that does not match T raises an
                // InvalidOperationException, which reaches the caller.
                result = (T)serializer.Deserialize(stringReader);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Item is passed by reference so that after the call the caller's variable holds a new
        /// empty KonfigParam, ready to be filled for the next entry.
        /// </summary>
        public static void AddParameter(this List<KonfigParam> list, ref KonfigParam item)
        {
            //posielam referenciu na meno parametra, aby som to nemuisel vynulovat v tomto kode
            AddToList(list, ref item);
        }               

        private static void AddToList(this List<KonfigParam> list, ref KonfigParam item)
        {
            list.Add(item);
            // Gives the caller a new instance, so the object already in the list is not changed
            // when the caller fills in the next parameter.
            item = new KonfigParam();
        }

        public static WebProxy SetProxy(StartPageModel configProxy)
        {
            // The true argument bypasses the proxy for local addresses.
            var proxyObj = new WebProxy(configProxy.AdresaProxy, true);

            if (!string.IsNullOrWhiteSpace(configProxy.MenoPouzivatela))
            {
                // A domain is used only together with a user name. A domain given without a user
                // name is ignored, and the current Windows credentials are used instead.
                if (!string.IsNullOrWhiteSpace(configProxy.Domena))
                {
                    proxyObj.Credentials = new NetworkCredential(configProxy.MenoPouzivatela, configProxy.HesloPouzivatela, configProxy.Domena);
                }
                else
                {
                    proxyObj.Credentials = new NetworkCredential(configProxy.MenoPouzivatela, configProxy.HesloPouzivatela);
                }
            }
            else
                proxyObj.Credentials = CredentialCache.DefaultCredentials;

            return proxyObj;
        }

        /// <summary>
        /// Metóda na odstránenie BOM v stringu pred odosielaním requestu
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string RemoveBOM(string input)
        {
            var pos = input.IndexOf('<');

            if (pos > 0)
            {
                input = input.Substring(pos, input.Length - pos);
            }

            return input;
        }
    }
}
