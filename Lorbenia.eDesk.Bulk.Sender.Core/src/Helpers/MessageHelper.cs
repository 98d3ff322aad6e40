using System;
using System.IO;
using System.Xml.Serialization;
using log4net;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public static class MessageHelper {
        /// <summary>
        /// Keeps a copy of a request as XML in the "Requests" folder under the log folder
        /// (log4net property LOGFOLDER; the temporary folder when it is not set).
        /// </summary>
        public static void SaveRequest(object request, Type type) {
            string folder = Path.Combine(GlobalContext.Properties["LOGFOLDER"] as string ?? Path.GetTempPath(), "Requests");
            Directory.CreateDirectory(folder);

            using (var writer = File.CreateText(Path.Combine(folder, type.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml"))) {
                new XmlSerializer(type).Serialize(writer, request);
            }
        }
    }
}
