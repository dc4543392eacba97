using System.Drawing;
using System.IO;
namespace gpsGraphControl.Properties
{
	/// <summary>
	/// Reads the map page and the background picture embedded in this assembly.
	/// </summary>
	internal static class Resources
	{
		internal static string OpenStreetMap
		{
			get
			{
				using (StreamReader reader = new StreamReader(Open("OpenStreetMap.html")))
					return reader.ReadToEnd();
			}
		}

		internal static Bitmap map
		{
			get
			{
				// GDI+ reads the picture from the stream while the Bitmap lives, so it stays open.
				return new Bitmap(Open("map.png"));
			}
		}

		private static Stream Open(string name)
		{
			return typeof(Resources).Assembly.GetManifestResourceStream(name);
		}
	}
}
