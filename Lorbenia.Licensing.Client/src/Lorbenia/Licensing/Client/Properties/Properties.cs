// Namespace of the part's settings and resources; ProxySettings.xaml.cs imports it, nothing in it is read.
namespace Lorbenia.Licensing.Client.Properties
{
}
