/*
 * Builds the Title scene: the object with TitleManager, which loads MainGame after one frame.
 */
using static Host.Build;

namespace Host.Scenes
{
	static class Title
	{
		public static void Build()
		{
			Obj("TitleManager").AddComponent<TitleManager>();
		}
	}
}
