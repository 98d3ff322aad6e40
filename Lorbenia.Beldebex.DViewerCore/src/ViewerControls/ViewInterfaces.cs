namespace ViewerControls
{
    /// <summary>
    /// A detail view of the WPF ucMain that shows one node of the signed document (a signature, a
    /// certificate, a time stamp ...). Each view names the tag it was given in its own way; ucMain
    /// keeps its views by node, so the interface only marks them.
    /// </summary>
    internal interface ICaptioned
    {
    }

    /// <summary>
    /// A detail view of the WPF ucMain that shows a document or a data object of it.
    /// </summary>
    internal interface IDocumentView
    {
    }
}

namespace ViewerControls
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A name with the time it belongs to (a signer and the signing time), one row of the
    /// authorization views. The views read it as fss/fst and as Name/Time.
    /// </summary>
    internal sealed class TimedName
    {
        public TimedName(string name, DateTime time)
        {
            Name = name;
            Time = time;
        }

        public string Name { get; }

        /// <summary>
        /// UTC; the views show it in local time.
        /// </summary>
        public DateTime Time { get; }

        public string fss
        {
            get { return Name; }
        }

        public DateTime fst
        {
            get { return Time; }
        }
    }

    /// <summary>
    /// The requested items of an authorization (an item per described object).
    /// </summary>
    internal sealed class DescribedItemList : List<Lorbenia.Beldebex.DViewerCore.Utils.Descriptor>
    {
    }

    /// <summary>
    /// The validation state a signed-object view keeps; the view declares the field and sets no
    /// value, so the type has none.
    /// </summary>
    internal enum ValidationState
    {
    }

    /// <summary>
    /// What DocumentInfoView shows of a document, under the accessor names the view reads.
    /// </summary>
    internal sealed class DocumentInfo
    {
        public string Name, Type, Size, Owner, Checksum, Status, Location, Message;
        public int Version;
        public byte[] Data;

        public string GetName() { return Name; }
        public string GetDocumentType() { return Type; }
        public string GetSize() { return Size; }
        public string GetOwner() { return Owner; }
        public string GetChecksum() { return Checksum; }
        public string GetStatus() { return Status; }
        public string GetLocation() { return Location; }
        public int GetVersion() { return Version; }
        public string GetMessage() { return Message; }
        public byte[] GetData() { return Data; }
    }
}
