using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// String table. ScriptInitData(lang) loads the text of one language column (kr, us, jp, ch):
/// mStringList by index from Resources/LO/StringList and SysString by key from
/// Resources/LO/SysString. String(key) gives every language of a talk or tutorial entry from
/// Resources/LO/String, with its bubble size.
/// </summary>
public class LO
{
	public static LO _instance = null;

	public Dictionary<int, string> mStringList = new Dictionary<int, string>();

	static Dictionary<string, string> mSysStringList = new Dictionary<string, string>();
	static Dictionary<string, Dictionary<string, string>> mStringContainer = new Dictionary<string, Dictionary<string, string>>();

	static string[] mLanguageList = { "kr", "us", "jp", "ch" };

	public static LO GetInstance()
	{
		if(_instance == null)
		{
			_instance = new LO();
		}

		return _instance;
	}

	/// <summary>
	/// The language is a column name as given; "en" has no column of its own, so its texts read
	/// empty until InitData reloads from the stored language.
	/// </summary>
	public static void ScriptInitData(string _lang)
	{
		LO lo = GetInstance();
		lo.mStringList.Clear();
		foreach(XmlElement row in LoadRows("LO/StringList"))
		{
			lo.mStringList.Add(int.Parse(row.GetAttribute("i")), row.GetAttribute(_lang));
		}

		mSysStringList.Clear();
		foreach(XmlElement row in LoadRows("LO/SysString"))
		{
			mSysStringList.Add(row.GetAttribute("k"), row.GetAttribute(_lang));
		}

		mStringContainer.Clear();
		foreach(XmlElement row in LoadRows("LO/String"))
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			foreach(string lang in mLanguageList)
			{
				dic.Add("Value_" + lang, row.GetAttribute(lang));
				dic.Add("Width_" + lang, row.GetAttribute("w"));
				dic.Add("Height_" + lang, row.GetAttribute("h"));
			}
			mStringContainer.Add(row.GetAttribute("k"), dic);
		}
	}

	/// <summary>
	/// Reloads with the stored language. The store keeps English as "en", which the tables name
	/// "us", as every other reader of the key maps it.
	/// </summary>
	public static void InitData()
	{
		string lang = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(lang == "en")
		{
			lang = "us";
		}

		ScriptInitData(lang);
	}

	public static string SysString(string _key)
	{
		return mSysStringList[_key];
	}

	public static Dictionary<string, string> String(string _key)
	{
		return mStringContainer[_key];
	}

	static XmlNodeList LoadRows(string _path)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml((Resources.Load(_path) as TextAsset).text);

		return xmlDoc.DocumentElement.ChildNodes;
	}
}
