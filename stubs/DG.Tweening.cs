// Stand-in for the DG.Tweening tween library: GamePlay names the namespace but calls nothing of it.
// Compiled with the scripts (src/Scripts.csproj), since a namespace without types does not cross
// assemblies.
namespace DG.Tweening
{
}
