// Stand-in for the program's hidden-string decoder (Activation.StringTable).
// This is a stand-in that decodes nothing: every method returns the id it is given, as text (id.ToString()).
namespace Activation
{
	public static class StringTable
	{
		public static string Get(int id)
		{
			return id.ToString();
		}

		public static string GetString(int id)
		{
			return id.ToString();
		}
	}
}
