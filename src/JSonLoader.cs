/*
 * Downloads text from a URL by blocking until the WWW request finishes. It can save the result to
 * Resources/data.txt under the data path, and getJsonData reads that file back later.
 */
using UnityEngine;
using System.IO;

public class JSonLoader
{
	
	public string url;
	private string answer;
	
	public static string Fetch(string url, bool generateFile)
	{
		Debug.Log("Starting fetch:" + url);
		WWW api = new WWW(url);
		
		// Busy-waits on the calling thread until the request completes.
		while(!api.isDone)
			;
      
		if (api.error != null && api.error.Length > 0) 
		{
			Debug.LogError("JsonLoader-loaderInitFile-error : "+api.error);
			// Any error returns an empty string and writes no file.
			return string.Empty;
		}
		if(generateFile)
			JSonLoader.generateJsonDataFile(api.text);	
			
		return api.text;	
	}
	
	private static void generateJsonDataFile(string data)
	{
		Debug.Log("Writting data in "+ Application.dataPath+"/Resources/data.txt");
		StreamWriter sw = new StreamWriter(Application.dataPath+"/Resources/data.txt");
		// WriteLine adds a line terminator after the data, so the file is one line longer than the
		// download.
		sw.WriteLine(data);
        sw.Close();
		Debug.Log("File Written successfully");
	}
	
	public static string getJsonData()
	{
		Debug.Log("Reading data");
		StreamReader sr = new StreamReader(Application.dataPath+"/Resources/data.txt");		
		string data = sr.ReadToEnd();
		sr.Close();
		Debug.Log(data);
		return data;
	}
}
