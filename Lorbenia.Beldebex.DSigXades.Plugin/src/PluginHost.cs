/*
 * Provides a class-only attribute that carries a description string, plus two thin host wrappers
 * that put a fixed API in front of a plugin. PluginHost wraps an IPlugin and PluginHostBp wraps an
 * IPluginBp. Each wrapper keeps only the plugin reference from its constructor and sends every
 * call straight to the matching plugin member, with arguments and results passed through
 * unchanged. The wrappers add no caching, validation or call ordering of their own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigXades.Plugin
{
    /// <summary>
    /// Can only be applied to classes; the description is set by the constructor and can be
    /// replaced later through the setter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginDescriptionAttribute : Attribute
    {
        private string _description;
        public PluginDescriptionAttribute(string description)
        {
            _description = description;
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }


    public class PluginHost
    {
        private IPlugin plugin;
        /// <summary>
        /// The reference is stored without a null check, so a null plg makes every later member
        /// throw NullReferenceException.
        /// </summary>
        public PluginHost(IPlugin plg)
        {
            plugin = plg;
        }

        /// <summary>
        /// Each read calls GetVisualizer again, so whether the same control comes back each time
        /// depends on the plugin.
        /// </summary>
        public UserControl Visualizer
        {
            get { return plugin.GetVisualizer(); }
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        public bool SetData(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs hashAlg, string envelopeNS, string langCode) {
        
            return plugin.SetData(data, hashAlg, envelopeNS, langCode); }

        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public List<string> GetDSObjects() { return plugin.GetDSObjects(); }

        public List<string> GetDSManifests() { return plugin.GetDSManifests(); }

        public List<string> GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        /// <summary>
        /// Forwards to the plugin's GetDSReferences even though the host-side name differs.
        /// </summary>
        public List<string> GetDSRefernces() { return plugin.GetDSReferences(); }

        public string GetObjectFormatIdentifier(object data) { return plugin.GetObjectFormatIdentifier(data); }
        public void CleanUp() { plugin.CleanUp(); }

    }


    /// <summary>
    /// Same forwarding pattern as PluginHost, but SetData takes no envelope namespace, and the
    /// wrapper adds object bytes, MIME type, octet stream, reference id and digest algorithm
    /// checks.
    /// </summary>
    public class PluginHostBp
    {
        private IPluginBp plugin;
        public PluginHostBp(IPluginBp plg)
        {
            plugin = plg;
        }

        public UserControl Visualizer
        {
            get { return plugin.GetVisualizer(); }
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        public bool SetData(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs hashAlg, string langCode) { return plugin.SetData(data,hashAlg,langCode); }
        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public byte[] GetObjectData() { return plugin.GetObjectData(); }

        public List<string> GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        public List<string> GetDSRefernces() { return plugin.GetDSReferences(); }

        public string GetMimeType() { return plugin.GetMimeType(); }

        public string GetObjectFormatIdentifier(object data) { return plugin.GetObjectFormatIdentifier(data); }
        public void CleanUp() { plugin.CleanUp(); }

        public byte[] GetDataOctetStream(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs digestAlg) { return plugin.GetDataOctetStream(data, digestAlg); }
        public string GetReferenceId(object data) { return plugin.GetReferenceId(data); }
    
        /// <summary>
        /// Both algorithms are passed through unchanged, so the plugin alone decides the result.
        /// </summary>
        public bool ValidateIdotsDigestAlg(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs signDigestAlg, Lorbenia.Beldebex.DSigner.Core.DigestAlgs idotsDigestAlg) { return plugin.ValidateIdotsDigestAlg(data, signDigestAlg, idotsDigestAlg); }

    }

}
