// Replacement of Easy Save 2: tags of int, float, bool and string values kept in plain text files.
// An id is a tag in the default file under persistentDataPath, or "path?tag=name" for a tag in that file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class ES2Settings
{
	public bool encrypt;
	public string pcDataPath;
}

public static class ES2
{
	public static void Save<T>(T value, string id)
	{
		string file, tag;
		Locate(id, out file, out tag);
		Dictionary<string, string> tags = Read(file);
		tags[tag] = Convert.ToString(value, CultureInfo.InvariantCulture);
		Write(file, tags);
	}

	public static T Load<T>(string id)
	{
		string file, tag;
		Locate(id, out file, out tag);
		string value;
		if (!Read(file).TryGetValue(tag, out value)) throw new IOException("ES2: no tag " + tag + " in " + file);
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	public static bool Exists(string id)
	{
		string file, tag;
		Locate(id, out file, out tag);
		return Read(file).ContainsKey(tag);
	}

	public static void Delete(string id)
	{
		string file, tag;
		Locate(id, out file, out tag);
		Dictionary<string, string> tags = Read(file);
		if (tags.Remove(tag)) Write(file, tags);
	}

	static void Locate(string id, out string file, out string tag)
	{
		int mark = id.IndexOf("?tag=", StringComparison.Ordinal);
		file = mark < 0 ? Application.persistentDataPath + "/default.es2" : id.Substring(0, mark);
		tag = mark < 0 ? id : id.Substring(mark + 5);
	}

	// One tag a line: the tag, a tab, the value.
	static Dictionary<string, string> Read(string file)
	{
		if (!File.Exists(file)) return new Dictionary<string, string>();
		return File.ReadAllLines(file).Where(l => l.Contains('\t')).ToDictionary(l => l.Substring(0, l.IndexOf('\t')),
			l => l.Substring(l.IndexOf('\t') + 1));
	}

	static void Write(string file, Dictionary<string, string> tags)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllLines(file, tags.Select(t => t.Key + "\t" + t.Value));
	}
}
