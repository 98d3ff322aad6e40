using System.Xml;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using Lorbenia.Beldebex.DViewerCore;

internal sealed partial class Manifest
{
	internal sealed partial class ManifestEntry
	{
		private string uri;

		private int? apparyId;

		private string name;

		private string relativeUri;

		/// <summary>
		/// The Uri is normalized here as well, so entries built in code are normalized the same way
		/// as parsed ones.
		/// </summary>
		public ManifestEntry(string uri, int? apparyId, string name, string relativeUri)
		{
			this.uri = Tools.NormalizeUri(uri, true);
			this.apparyId = apparyId;
			this.name = name;
			this.relativeUri = relativeUri;
		}
	}

	private List<ManifestEntry> entries;

	private byte[] data;

	private string encodingName = "utf-8";

	
	/// <summary>
	/// Keeps the given bytes as they are, and GetData returns them rather than a re-serialization.
	/// A Document without Uri or Name throws. A non-numeric ApparyId throws from Convert.ToInt32.
	/// </summary>
	public Manifest(byte[] documentsData)
	{
        data = documentsData;
		XmlDocument xdoc = SizeFormatter.ParseXmlBytes(documentsData);
		XmlNamespaceManager nsMgr = SizeFormatter.CreateNamespaceManager(xdoc);
		entries = new List<ManifestEntry>();
		foreach (XmlNode foundNode in xdoc.SelectNodes("/Documents/Document", nsMgr))
		{
			entries.Add(new ManifestEntry(Tools.NormalizeUri(foundNode.Attributes["Uri"].Value), foundNode.Attributes["ApparyId"] == null ? ((int?)null) : Convert.ToInt32(foundNode.Attributes["ApparyId"].Value), foundNode.Attributes["Name"].Value, foundNode.Attributes["RelativeUri"] != null ? foundNode.Attributes["RelativeUri"].Value : null));
		}
	}

	
	/// <summary>
	/// The list is kept by reference, but data is built only once here. Later changes to the list
	/// never show up in GetData.
	/// </summary>
	public Manifest(List<ManifestEntry> entries)
	{
		this.entries = entries;
		data = BuildData();
	}

	internal List<ManifestEntry> GetEntries()
	{
		return entries;
	}

	
	public byte[] GetData()
	{
		return data;
	}
	

	private byte[] BuildData()
	{
        XmlTextWriter xtw;
        MemoryStream ms = new MemoryStream();
        xtw = new XmlTextWriter(ms, Encoding.UTF8);
        xtw.WriteStartElement("Documents");
        xtw.WriteAttributeString("Version", "1.0");
        xtw.WriteAttributeString("Encoding", encodingName);
        foreach (ManifestEntry item in entries)
        {
            xtw.WriteStartElement("Document");
            xtw.WriteAttributeString("Uri", item.ftd());
            // An absent ApparyId or an empty RelativeUri leaves out the attribute, so an empty
            // RelativeUri reads back as null.
            if (item.yig().HasValue)
            {
                xtw.WriteAttributeString("ApparyId", item.yig().Value.ToString());
            }
            xtw.WriteAttributeString("Name", item.fte());
            if (!string.IsNullOrEmpty(item.ftf()))
            {
                xtw.WriteAttributeString("RelativeUri", item.ftf());
            }
            xtw.WriteEndElement();
        }
        xtw.WriteEndElement();
        // Closing the writer flushes buffered output before ToArray copies the stream.
        xtw.Close();
        byte[] array = ms.ToArray();
        ms.Close();
        return array;
        
	}
}
