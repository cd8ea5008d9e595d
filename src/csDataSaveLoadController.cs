/*
 * Packs the stored player data into one XML string for a cloud save, and unpacks such a string
 * back into storage. DataSave joins the stored strings for five item lists, PlayerSecureInfo and
 * HeroInfo inside a SuperRoot element, then starts SaveToCloud. GetSaveData returns that string.
 * DataReset makes the next GetSaveData return an empty string once. LoadDataSort matches the
 * root's children by position to the same seven keys, wraps each in a root element, and then calls
 * the game info and player singletons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class csDataSaveLoadController : MonoBehaviour
{
	static public csDataSaveLoadController _instance = null;

	/// <summary>
	/// On first call, creates a new GameObject that carries this component and keeps it as the
	/// single instance.
	/// </summary>
	static public csDataSaveLoadController GetInstance()
	{
		if(_instance == null)
		{
			GameObject newObj = new GameObject("csDataSaveLoadController");
			newObj.AddComponent<csDataSaveLoadController>();
			_instance = newObj.GetComponent<csDataSaveLoadController>();
		}
		
		return _instance;
	}

	public bool mSaveState = false;

	private string mSaveLoadData = string.Empty;

	public void DataSave()
	{
		List<string> itemTypes = new List<string>();
		itemTypes.Add("Weapon");
		itemTypes.Add("Armor");
		itemTypes.Add("Horse");
		itemTypes.Add("Pet");
		itemTypes.Add("Sub");

		mSaveLoadData = "<SuperRoot>";

		for(int i=0;i<itemTypes.Count;++i)
		{
			// Strings are appended unchanged. LoadDataSort depends on this exact order: Weapon,
			// Armor, Horse, Pet, Sub, PlayerSecureInfo, HeroInfo.
			mSaveLoadData += csPlayerSecure.GetInstance().GetString("CurrentUser" + 
			                                                        itemTypes[i] + "ItemList");
		}

		mSaveLoadData += csPlayerSecure.GetInstance().GetString("PlayerSecureInfo");
		mSaveLoadData += csPlayerSecure.GetInstance().GetString("HeroInfo");
		mSaveLoadData += "</SuperRoot>";

		csGoogleplayGameServiceManager.SaveToCloud();
	}

	public void DataReset()
	{
		mSaveLoadData = "Reset";
		Debug.Log("DataReset");
		csGoogleplayGameServiceManager.SaveToCloud();
	}

	/// <summary>
	/// An empty buffer triggers DataSave, which also calls SaveToCloud again. A "Reset" buffer is
	/// cleared and returned as empty, so the next call rebuilds it.
	/// </summary>
	public string GetSaveData()
	{
		if(mSaveLoadData == string.Empty)
		{
			DataSave();
		}
		else if(mSaveLoadData == "Reset")
		{
			mSaveLoadData = string.Empty;
		}

		return mSaveLoadData;
	}

	public void LoadDataSort(string _data)
	{
		XmlDocument xml = new XmlDocument();
		// A null resolver stops the parser from loading external resources that the document
		// refers to.
		xml.XmlResolver = null;
		xml.LoadXml(_data);
		
		XmlNode root = xml.DocumentElement;

		List<string> strList = new List<string>();
		strList.Add("CurrentUserWeaponItemList");
		strList.Add("CurrentUserArmorItemList");
		strList.Add("CurrentUserHorseItemList");
		strList.Add("CurrentUserPetItemList");
		strList.Add("CurrentUserSubItemList");
		strList.Add("PlayerSecureInfo");
		strList.Add("HeroInfo");
		
		List<string> Datas = new List<string>();
		
		if(root.HasChildNodes)
		{
			XmlNodeList list = root.ChildNodes;
			
			// Child i goes to strList[i]. A child with no content is stored as "<root></root>".
			for(int i=0;i<list.Count;++i)
			{
				XmlNodeList dataNodes = list[i].ChildNodes;
				
				string tempStr = string.Empty;
				
				int dataCount = dataNodes.Count;
				
				if(dataCount == 0)
				{
					Debug.Log("Data == Null");
					// Data Null
					Datas.Add(string.Empty);
				}
				else
				{
					for(int j=0;j<dataCount;++j)
					{
						XmlNode n = dataNodes[j];
						
						// OuterXml keeps each node's own tags, so for example two item elements
						// are joined whole and stored as "<root>" + both + "</root>".
						tempStr = tempStr + n.OuterXml;
					}
					
					Datas.Add(tempStr);
					
				}
				
				
			}
		}
		
		for(int i=0;i<Datas.Count;++i)
		{
			if(Datas[i] == string.Empty)
			{
				csPlayerSecure.GetInstance().SetString(strList[i],"<root></root>");
			}
			else
			{
				csPlayerSecure.GetInstance().SetString(strList[i],"<root>" + 
				                                       Datas[i] + "</root>");
				
				Debug.Log("DataSetString  Key  ====  " + strList[i] + "----Value ===" + 
				          Datas[i]);
			}
		}
		
		// Called only after every key has been written.
		csGameInfoController.GetInstance();
		csPlayerInfoManager.GetInstance();
		
		GameObject intro = GameObject.Find ("Intro");
		if(intro != null)
		{
			intro.GetComponent<csIntroGameController>().TestInitTutorialState();
		}
	}
}
