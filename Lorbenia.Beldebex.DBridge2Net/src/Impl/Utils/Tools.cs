/*
 * Drops any characters before the first '<', such as a byte order mark in front of XML text. Input
 * that starts with '<' or has none is returned unchanged.
 */
using System;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	class Tools
	{
          internal static string RemoveBOM (string input) 
		{
			int index = input.IndexOf('<');
			if (index > 0)
			{
				input = input.Substring(index, input.Length - index);
			}
			return input;
		}
	}
}
