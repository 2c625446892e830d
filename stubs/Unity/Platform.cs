// Stands in for Unity's platform services: PlayerPrefs (JSON file), Resources, WWW (real HTTP GET), WWWForm, Application, Debug, AndroidJavaClass (device locale).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string pMessage = null) : base(pMessage) { }
	}

	public static class Debug
	{
		public static void Log(object pMessage) => Console.WriteLine("LOG: " + pMessage);
		public static void LogError(object pMessage) => Console.WriteLine("ERROR: " + pMessage);
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		/// <summary>
		/// These are fixed values: the version is always 1.0 and the platform always Android, where
		/// Unity reports the build's version and the platform it is running on.
		/// </summary>
		public static string version => "1.0";
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void OpenURL(string pUrl) => Console.WriteLine("OPEN URL: " + pUrl);
		public static void Quit() => Engine.quitRequested = true;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFile;

		static string file()
		{
			string lFolder = Environment.GetEnvironmentVariable("PICROSS_DATA");
			if (string.IsNullOrEmpty(lFolder)) lFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".picross");
			return Path.Combine(lFolder, "PlayerPrefs.json");
		}

		static Dictionary<string, JsonElement> data()
		{
			string lFile = file();
			if (lFile != loadedFile)
			{
				loadedFile = lFile;
				values = File.Exists(lFile) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(lFile)) : new Dictionary<string, JsonElement>();
			}
			return values;
		}

		static void set(string pKey, object pValue) => data()[pKey] = JsonSerializer.SerializeToElement(pValue);
		public static void SetInt(string pKey, int pValue) => set(pKey, pValue);
		public static void SetString(string pKey, string pValue) => set(pKey, pValue);
		public static int GetInt(string pKey, int pDefault = 0) => data().TryGetValue(pKey, out JsonElement lValue) && lValue.ValueKind == JsonValueKind.Number && lValue.TryGetInt32(out int lInt) ? lInt : pDefault;
		public static string GetString(string pKey, string pDefault = "") => data().TryGetValue(pKey, out JsonElement lValue) && lValue.ValueKind == JsonValueKind.String ? lValue.GetString() : pDefault;

		public static void Save()
		{
			Dictionary<string, JsonElement> lData = data();
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFile));
			File.WriteAllText(loadedFile, JsonSerializer.Serialize(lData, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public class TextAsset : Object
	{
		public string text;
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
	}

	public static class Resources
	{
		static readonly string[] images = { ".png", ".jpg", ".jpeg" };

		static string[] files(string pFolder, string pPattern) =>
			Directory.Exists(pFolder) ? Directory.GetFiles(pFolder, pPattern).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];

		static Object read(string pFile, Type pType)
		{
			string lName = Path.GetFileNameWithoutExtension(pFile);
			bool lImage = images.Contains(Path.GetExtension(pFile).ToLowerInvariant());
			if (pType == typeof(Sprite) && lImage) return new Sprite { name = lName, texture = Texture2D.decode(File.ReadAllBytes(pFile)) };
			if (pType == typeof(Texture2D) && lImage) return Texture2D.decode(File.ReadAllBytes(pFile));
			if (pType == typeof(TextAsset) && !lImage) return new TextAsset { name = lName, text = File.ReadAllText(pFile) };
			return null;
		}

		public static Object Load(string pPath, Type pType)
		{
			string lFolder = Path.Combine(Engine.resourcesPath, Path.GetDirectoryName(pPath) ?? "");
			foreach (string lFile in files(lFolder, Path.GetFileName(pPath) + ".*"))
				if (read(lFile, pType) is Object lFound) return lFound;
			return null;
		}


		public static T[] LoadAll<T>(string pFolder) where T : Object =>
			files(Path.Combine(Engine.resourcesPath, pFolder), "*").Select(f => read(f, typeof(T)) as T).Where(o => (object)o != null).ToArray();
	}

	public class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();
		public void AddField(string pName, string pValue) => fields[pName] = pValue;
		public void AddBinaryData(string pName, byte[] pData, string pFileName = null, string pMime = null) => binaryData[pName] = pData;
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public byte[] bytes = new byte[0];
		public string error;
		/// <summary>
		/// isDone is always true because the constructor blocks until the whole answer has arrived
		/// or failed, whereas Unity's WWW downloads in the background.
		/// </summary>
		public bool isDone => true;
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public Texture2D texture => Texture2D.decode(bytes);

		public WWW(string pUrl)
		{
			url = pUrl;
			try
			{
				using HttpResponseMessage lAnswer = client.GetAsync(pUrl).GetAwaiter().GetResult();
				bytes = lAnswer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!lAnswer.IsSuccessStatusCode) error = (int)lAnswer.StatusCode + " " + lAnswer.ReasonPhrase;
			}
			catch (Exception lException)
			{
				error = lException.InnerException?.Message ?? lException.Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D pTexture) => pTexture.load(texture);

		// The answer is read whole when the request is made, so nothing is left to release.
		public void Dispose() { }
	}

	public class AndroidJavaObject
	{
		/// <summary>
		/// Only getLanguage answers, from PICROSS_LANG or else the first two letters of LANG,
		/// falling back to en. Every other call returns the type's default, and CallStatic gives a
		/// new object only when an AndroidJavaObject is asked for.
		/// </summary>
		public T Call<T>(string pMethod, params object[] pArgs) => pMethod == "getLanguage" ? (T)(object)language() : default;
		public T CallStatic<T>(string pMethod, params object[] pArgs) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;

		static string language()
		{
			string lSetting = Environment.GetEnvironmentVariable("PICROSS_LANG");
			if (!string.IsNullOrEmpty(lSetting)) return lSetting;
			string lLang = Environment.GetEnvironmentVariable("LANG") ?? "";
			return lLang.Length >= 2 && char.IsLetter(lLang[0]) && char.IsLetter(lLang[1]) ? lLang.Substring(0, 2).ToLowerInvariant() : "en";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public readonly string className;
		public AndroidJavaClass(string pClassName) => className = pClassName;
	}
}
