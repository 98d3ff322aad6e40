using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Lorbenia.Beldebex.DViewerCore.Utils.Tsa;

internal static partial class AppSettings
{
	/// <summary>
	/// The time-stamp servers: the tsaServers element of Config.xml (the user's copy when it exists).
	/// </summary>
	private static List<TsaServer> tsaServers = new List<TsaServer>();

	private static readonly XmlSerializer tsaSerializer = new XmlSerializer(typeof(List<TsaServer>), new XmlRootAttribute("tsaServers") { Namespace = "http://www.vendor.example/" });

	/// <summary>
	/// The list TimestampSettings edits; SaveSettings writes it.
	/// </summary>
	public static List<TsaServer> GetTsaServers()
	{
		return tsaServers;
	}

	/// <summary>
	/// The server marked Default, which the viewer stamps with; null when none is.
	/// </summary>
	public static TsaServer GetDefaultTsaServer()
	{
		return tsaServers.Find(tsa => tsa.Default);
	}

	private static List<TsaServer> ReadTsaServers(XmlDocument document, XmlNamespaceManager namespaceManager)
	{
		XmlNode node = document.SelectSingleNode("//ns:tsaServers", namespaceManager);
		if (node == null)
		{
			return new List<TsaServer>();
		}
		using (XmlNodeReader reader = new XmlNodeReader(node))
		{
			return (List<TsaServer>)tsaSerializer.Deserialize(reader);
		}
	}

	private static void WriteTsaServers(XmlWriter writer)
	{
		XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
		namespaces.Add(string.Empty, "http://www.vendor.example/");
		tsaSerializer.Serialize(writer, tsaServers, namespaces);
	}
}
