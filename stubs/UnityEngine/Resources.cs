// Stand-in for the Unity engine: Resources, read from Application.dataPath + "/Resources/".
// <path>.json is a ScriptableObject asset ("script" names its class, the other keys are its public
// fields), <path>.txt a TextAsset, <path>.png a Sprite (bounds = pixel size / 100), <path>.wav an AudioClip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] kinds = { ".json", ".txt", ".png", ".wav" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Folder { get { return Application.dataPath + "/Resources/"; } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			path = path.Replace("//", "/").Trim('/');
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				string file = kinds.Select(k => Folder + path + k).FirstOrDefault(File.Exists);
				if (file == null) return null;
				asset = Read(file, path);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			if (!Directory.Exists(Folder + folder)) return new T[0];
			return Directory.GetFiles(Folder + folder).Where(f => kinds.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load<T>(folder + "/" + Path.GetFileNameWithoutExtension(f))).Where(a => a != null).ToArray();
		}

		/// <summary>
		/// Does nothing and returns nothing here; Unity frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		// A level load frees every asset, so the next scene reads fresh copies.
		internal static void Clear() { loaded.Clear(); }

		static Object Read(string file, string path)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file))
			{
				case ".json":
					JObject json = JObject.Parse(File.ReadAllText(file));
					Object asset = loaded[path] = ScriptableObject.CreateInstance(Script((string)json["script"]));
					asset.name = name;
					Fill(asset, json);
					return asset;
				case ".txt":
					return loaded[path] = new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".png":
					byte[] head = File.ReadAllBytes(file);
					float w = (head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19]) / 100f;
					float h = (head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23]) / 100f;
					return loaded[path] = new Sprite { name = name, bounds = new Bounds { size = new Vector3(w, h, 0) } };
				default:
					return loaded[path] = new AudioClip { name = name };
			}
		}

		static Type Script(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
		}

		// Public fields by name. A string the file leaves out reads "", a list or array empty.
		static void Fill(object target, JObject json)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				JToken token = json[f.Name];
				if (token != null) f.SetValue(target, Convert(token, f.FieldType));
				else if (f.GetValue(target) == null && (f.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(f.FieldType)))
					f.SetValue(target, Convert(f.FieldType == typeof(string) ? new JValue(string.Empty) : new JArray(), f.FieldType));
			}
		}

		static object Convert(JToken token, Type type)
		{
			if (token.Type == JTokenType.Null) return null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (token.Type == JTokenType.String) return Load((string)token, type);
				string script = (string)token["script"];
				object inline = ScriptableObject.CreateInstance(script == null ? type : Script(script));
				Fill(inline, (JObject)token);
				return inline;
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				object[] items = token.Select(t => Convert(t, item)).ToArray();
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(item, items.Length);
					for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in items) list.Add(o);
				return list;
			}
			if (type.IsClass && type != typeof(string) && token is JObject)
			{
				object plain = Activator.CreateInstance(type);
				Fill(plain, (JObject)token);
				return plain;
			}
			return token.ToObject(type);
		}
	}
}
