/*
 * Packs the two values of a WPF multi-binding, a FileItem and a SignatureItem, into one
 * SignatureDetailParameters object. Conversion runs only one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;

namespace Lorbenia.Beldebex.DViewerCore.WPF
{
  using System.Windows;
  using System.Windows.Controls;
  
  public class SignatureDetailCommandParamsConverter : IMultiValueConverter
  {
    public SignatureDetailCommandParamsConverter()
    {
    }

    /// <summary>
    /// values must hold at least two entries; an entry of another type becomes null in the result
    /// instead of failing.
    /// </summary>
    public Object Convert(Object[] values, Type targetType,
      Object parameter, CultureInfo culture)
    {
      SignatureDetailParameters signatureDetailParameters = new SignatureDetailParameters();
      signatureDetailParameters.FileItemValue = values[0] as FileItem;
      signatureDetailParameters.SignatureItemValue = values[1] as SignatureItem;
      return signatureDetailParameters;
    }

    /// <summary>
    /// Throws on every call, so bindings using this converter must not write back to their sources.
    /// </summary>
    public Object[] ConvertBack(Object value, Type[] targetTypes,
      Object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  public class SignatureDetailParameters
  {
    public FileItem FileItemValue;
    public SignatureItem SignatureItemValue;
  }

}
