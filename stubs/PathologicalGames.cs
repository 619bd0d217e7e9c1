/*
 * Stand-in for PathologicalGames' PoolManager: Single declares a SpawnPool field and never uses
 * it, so the type is all there is.
 */
namespace PathologicalGames
{
	public class SpawnPool : UnityEngine.MonoBehaviour { }
}
