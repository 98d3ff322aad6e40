/*
 * Class-only attribute that holds one description string, set by the constructor and changeable
 * afterwards through its property.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugin
{
	using System;

	[AttributeUsage(AttributeTargets.Class)]
	public class PdfPluginDescriptionAttribute : Attribute
	{
		private string description;

		public PdfPluginDescriptionAttribute(string description)
		{
			this.description = description;
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}
	}
}
