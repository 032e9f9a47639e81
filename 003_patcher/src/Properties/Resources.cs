namespace patcher.Properties
{
	using System.Drawing;

	internal static class Resources
	{
		// Missing art: LogoImage.png is a blank placeholder.
		internal static Image LogoImage() => Image.FromStream(typeof(Resources).Assembly.GetManifestResourceStream("patcher.Properties.LogoImage.png"));
	}
}
