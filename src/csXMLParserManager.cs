/*
 * Loads a TextAsset from Resources by path and parses its text into a new XmlDocument on each
 * call. The lazily made singleton holds no state.
 */
using UnityEngine;
using System.Xml;

//Resources 폴더의 xml 파일을 XmlDocument 로 돌려주는 싱글톤
public class csXMLParserManager {

	public csXMLParserManager(){
	}

	private static csXMLParserManager _instance = null;

	public static csXMLParserManager GetInstance() {
		if(_instance == null) {
			_instance = new csXMLParserManager();
		}
		return _instance;
	}

	public XmlDocument GetXmlDocumentFileName(string _fileName){

		TextAsset _textAsset = Resources.Load(_fileName) as TextAsset;

		XmlDocument _xmlDoc = new XmlDocument();
		// With no resolver, external entities and DTDs the XML refers to are not fetched.
		_xmlDoc.XmlResolver = null;
		_xmlDoc.LoadXml(_textAsset.text);

		return _xmlDoc;
	}
}
