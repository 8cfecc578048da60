// The layouts of the live scenes (AR, Stamp) and of the Dev scene.
using UnityEngine;

public static partial class Layouts
{
	static void RegisterLive()
	{
	}
}
