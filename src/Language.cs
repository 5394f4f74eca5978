using System.IO;
using Sce.PlayStation.Core.Environment;

/// <summary>
/// 言語: English is chosen when the system language is not Japanese.
/// </summary>
public static class Language
{
	public static bool CheckLanguage()
	{
		return SystemParameters.Language != SystemLanguage.Japanese;
	}

	/// <summary>
	/// The file for the language: for English the same path under /Application/assets/en/ when such
	/// a file exists, else the path as given.
	/// </summary>
	public static string name(string path)
	{
		if (CheckLanguage()) {
			string english = path.Replace("/Application/assets/", "/Application/assets/en/");
			if (File.Exists(english)) {
				return english;
			}
		}
		return path;
	}
}
