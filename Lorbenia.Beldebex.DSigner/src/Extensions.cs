// Core.cs uvádza tento menný priestor v direktíve using; žiadny jeho typ sa nepoužíva.
namespace Lorbenia.Beldebex.DSigner.Extensions {
}
