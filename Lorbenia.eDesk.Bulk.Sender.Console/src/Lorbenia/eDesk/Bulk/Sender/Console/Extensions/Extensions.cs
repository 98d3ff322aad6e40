// The Sender imports this namespace; nothing of it is used yet.
namespace Lorbenia.eDesk.Bulk.Sender.Console.Extensions
{
}
