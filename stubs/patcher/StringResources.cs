// Stand-in for the patcher's hidden string table StringResources.ResourceNames (its decoder and data are not in the
// repo and must not be decoded). Every index gets the same opaque placeholder, so strings the code compares with
// each other (e.g. the config separator) still agree; it names no real URL, key or file.
namespace StringResources
{
	internal static class ResourceNames
	{
		internal static string yXUEGOvN4(int index) => "_0_";
	}
}
