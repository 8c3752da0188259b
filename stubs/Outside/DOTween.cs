// Stand-in for the DOTween tweening library (namespace DG.Tweening): four game scripts import it but none calls it.
namespace DG.Tweening
{
    // One internal type so the namespace exists and `using DG.Tweening;` compiles.
    internal static class DOTweenNamespace { }
}
