/*
 * Keeps the player's item inventories and item definition tables in memory, loads them from
 * csPlayerSecure and csXMLParserManager, and writes every change back. GetInstance builds the
 * persistent object and runs InitItemInfo once. That call parses XML strings into one list of
 * string dictionaries per item category, plus keyed definition tables and a flat record of synced
 * keys. The query methods pick a category list by its type name. Helmet and Armor share one list.
 * Every mutator then calls SaveItemData, which rebuilds the category's XML string, stores its
 * count, and rewrites the synced-key record through SetPlayerSecureData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

public class csGameInfoController : MonoBehaviour
{
	/// <summary>
	/// Each list holds one dictionary per owned item, mapping a child element name to that
	/// element's inner XML text, in saved order.
	/// </summary>
	List<Dictionary<string,string>> mWeaponContainer = new List<Dictionary<string, string>> ();
	List<Dictionary<string,string>> mHelmetContainer = new List<Dictionary<string, string>> ();
	List<Dictionary<string,string>> mArmorContainer = new List<Dictionary<string, string>> ();
	List<Dictionary<string,string>> mHorseContainer = new List<Dictionary<string, string>> ();
	List<Dictionary<string,string>> mPetContainer = new List<Dictionary<string, string>> ();
	List<Dictionary<string,string>> mSubItemContainer = new List<Dictionary<string, string>>();
	/// <summary>
	/// Flat key-to-value record saved as the single item of "PlayerSecureInfo". It also receives
	/// the "&lt;type&gt;_Count" entries that SaveItemData writes.
	/// </summary>
	Dictionary<string,string> mPlayerSecureContainer = new Dictionary<string, string> ();

    /// <summary>
    /// Definition tables keyed by the inner text of each entry's first child element. The remaining
    /// children become the value dictionary.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> mWeaponInfoContainer = new Dictionary<string, Dictionary<string, string>>();
	Dictionary<string,Dictionary<string,string>> mHelmetInfoContainer = new Dictionary<string, Dictionary<string, string>> ();
	Dictionary<string,Dictionary<string,string>> mArmorInfoContainer = new Dictionary<string, Dictionary<string, string>> ();
    Dictionary<string, Dictionary<string, string>> mMagicStoneInfoContainer = new Dictionary<string, Dictionary<string, string>>();

	public static csGameInfoController _instance = null;

	public string mStrTimer = "0";

	void Awake()
	{
		DontDestroyOnLoad(this.transform.gameObject);
	}

	/// <summary>
	/// Lazily creates a GameObject with this component and initialises it. Unity runs Awake during
	/// AddComponent, so the object is already marked to survive scene loads before CustomInit reads
	/// the saved data.
	/// </summary>
	public static csGameInfoController GetInstance()
	{
		if(_instance == null)
		{
			GameObject go = new GameObject("csGameInfoController");
			go.AddComponent<csGameInfoController>();
			_instance = go.GetComponent<csGameInfoController>();			
			_instance.CustomInit();
		}
		return _instance;
	}

	void CustomInit()
	{
		InitItemInfo();
	}

	/// <summary>
	/// Treats mStrTimer as an integer in text form, for example "41" becomes "42". int.Parse throws
	/// if the loaded "CurrentDataTime" value is not numeric. The new value is only held in memory
	/// here.
	/// </summary>
	public void RepeaterTimerFunc()
	{
		int repeaterTimer = int.Parse(mStrTimer);
		repeaterTimer++;
		mStrTimer = repeaterTimer.ToString();
	}

	void Update()
	{
	}

	void OnDestroy()
	{

	}

	/// <summary>
	/// Loads the saved inventory lists and the synced-key record (PlayerSecureInfo), and then the
	/// item definition tables. "GameInfo_Load_Success" is set only after every parse succeeds, so
	/// an exception partway through leaves it unset.
	/// </summary>
	public void InitItemInfo()
	{
		// An empty stored value means no timer was saved yet, so counting restarts from "0".
		mStrTimer = csPlayerSecure.GetInstance().GetString("CurrentDataTime");
		if(mStrTimer == string.Empty)
			mStrTimer = "0";

		string str = csPlayerSecure.GetInstance().GetString("CurrentUserWeaponItemList");
		// An empty store becomes an empty root, so DocumentElement is non-null and the category
		// simply stays empty.
		if(str == string.Empty)
			str = "<root></root>";
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver stops the parser from fetching any external resource named in the stored
		// string.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		XmlNode load_Node = xmlDoc.DocumentElement;
		if (load_Node.HasChildNodes)
		{
			XmlNodeList nodeList = load_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				for (int j = 0; j < child_node.ChildNodes.Count; ++j)
				{
					// Dictionary.Add throws if one item has two child elements with the same name.
					// InnerXml keeps any nested markup, matching how SaveItemData writes values
					// back unescaped.
					node_info.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
				}
				mWeaponContainer.Add(node_info);
			}
		}

		str = csPlayerSecure.GetInstance().GetString("CurrentUserArmorItemList");
		if(str == string.Empty)
			str = "<root></root>";
		xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		load_Node = xmlDoc.DocumentElement;
		if (load_Node.HasChildNodes)
		{
			XmlNodeList nodeList = load_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				for (int j = 0; j < child_node.ChildNodes.Count; ++j)
				{
					node_info.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
				}
				mArmorContainer.Add(node_info);
			}
		}

		str = csPlayerSecure.GetInstance().GetString("CurrentUserHorseItemList");
		if(str == string.Empty)
			str = "<root></root>";
		xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		load_Node = xmlDoc.DocumentElement;
		if (load_Node.HasChildNodes)
		{
			XmlNodeList nodeList = load_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				for (int j = 0; j < child_node.ChildNodes.Count; ++j)
				{
					node_info.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
				}
				mHorseContainer.Add(node_info);
			}
		}

		str = csPlayerSecure.GetInstance().GetString("CurrentUserPetItemList");
		if(str == string.Empty)
			str = "<root></root>";
		xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		load_Node = xmlDoc.DocumentElement;
		if (load_Node.HasChildNodes)
		{
			XmlNodeList nodeList = load_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				for (int j = 0; j < child_node.ChildNodes.Count; ++j)
				{
					node_info.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
				}
				mPetContainer.Add(node_info);
			}
		}

		str = csPlayerSecure.GetInstance().GetString("CurrentUserSubItemList");
		if(str == string.Empty)
			str = "<root></root>";
		xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		load_Node = xmlDoc.DocumentElement;
		if (load_Node.HasChildNodes)
		{
			XmlNodeList nodeList = load_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				for (int j = 0; j < child_node.ChildNodes.Count; ++j)
				{
					node_info.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
				}
				mSubItemContainer.Add(node_info);
			}
		}

		str = csPlayerSecure.GetInstance().GetString("PlayerSecureInfo");
		if(str == string.Empty)
			str = "<root></root>";
		xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (str);
		load_Node = xmlDoc.DocumentElement;
		// Containers are never cleared here. A second call would append the saved items again and
		// throw on the repeated keys below.
		if (load_Node.HasChildNodes)
		{
			// One item element holds every synced key.
			XmlNode child_node = load_Node.ChildNodes[0];
			for (int j = 0; j < child_node.ChildNodes.Count; ++j)
			{
				// Only the first item element is read, matching SavePlayerSecureData, which always
				// writes exactly one.
				mPlayerSecureContainer.Add(child_node.ChildNodes[j].Name,child_node.ChildNodes[j].InnerXml);
			}
		}

		string file_name = "WeaponInfo";
		XmlDocument info_doc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(file_name);
		XmlNode info_Node = info_doc.DocumentElement;
		if (info_Node.HasChildNodes)
		{
			XmlNodeList nodeList = info_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				string info_key = string.Empty;
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				// Example: <item><Key>A</Key><Atk>5</Atk></item> stores key "A" with {Atk: "5"}.
				// An entry with no children would throw on ChildNodes[0].
				info_key = child_node.ChildNodes[0].InnerXml;
				for (int j = 1; j < child_node.ChildNodes.Count; ++j)
				{
					string node_name = child_node.ChildNodes[j].Name;
					string node_value = child_node.ChildNodes[j].InnerXml;
					node_info.Add(node_name,node_value);
				}
				mWeaponInfoContainer.Add(info_key,node_info);
			}
		}

		file_name = "MagicStoneInfo";
		info_doc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(file_name);
		info_Node = info_doc.DocumentElement;
		if (info_Node.HasChildNodes)
		{
			XmlNodeList nodeList = info_Node.ChildNodes;
			for (int i = 0 ; i < nodeList.Count; ++i)
			{
				XmlNode child_node = nodeList[i];
				string info_key = string.Empty;
				Dictionary<string,string> node_info = new Dictionary<string, string>();
				info_key = child_node.ChildNodes[0].InnerXml;
				for (int j = 1; j < child_node.ChildNodes.Count; ++j)
				{
					string node_name = child_node.ChildNodes[j].Name;
					string node_value = child_node.ChildNodes[j].InnerXml;
					node_info.Add(node_name,node_value);
				}
				mMagicStoneInfoContainer.Add(info_key,node_info);
			}
		}

		// Reached only if every parse above succeeded. An exception leaves the flag as it was.
		csPlayerSecure.GetInstance ().SetString ("GameInfo_Load_Success","Y");
	}

	/// <summary>
	/// Returns a copy of a definition entry, so callers may edit it freely. A key absent from the
	/// table throws KeyNotFoundException. Other type names return an empty dictionary.
	/// </summary>
	public Dictionary<string,string> GetItemXmlInfo(string _type,string _key)
	{
		Dictionary<string,string> info = new Dictionary<string, string> ();

		if (_type == "Weapon")
		{
			info = new Dictionary<string, string>( mWeaponInfoContainer[_key]);
		}
		else if (_type == "Helmet")
		{
			info = new Dictionary<string, string>( mWeaponInfoContainer[_key]);
		}
		else if (_type == "Armor")
		{
			info = new Dictionary<string, string>( mWeaponInfoContainer[_key]);
		}
        else if (_type == "Sub")
        {
            info = new Dictionary<string, string>(mMagicStoneInfoContainer[_key]);
        }

		return info;
	}

	/// <summary>
	/// Returns a copy of the stored item's dictionary. Edits to it do not touch the inventory until
	/// passed back through SetItemInfo. An index out of range throws.
	/// </summary>
	public Dictionary<string,string> GetItemInfo(string _type,int _index)
	{
		Dictionary<string,string> info = new Dictionary<string, string> ();
		if (_type == "Weapon")
		{
			info = new Dictionary<string, string>(mWeaponContainer[_index]);
		}
		else if (_type == "Helmet")
		{
			info = new Dictionary<string, string>(mArmorContainer[_index]);
		}
		else if (_type == "Armor")
		{
			info = new Dictionary<string, string>(mArmorContainer[_index]);
		}
		else if (_type == "Horse")
		{
			info = new Dictionary<string, string>(mHorseContainer[_index]);
		}
		else if (_type == "Pet")
		{
			info = new Dictionary<string, string>(mPetContainer[_index]);
		}
		else if (_type == "Sub")
		{
			info = new Dictionary<string, string>(mSubItemContainer[_index]);
		}

		return info;
	}

	/// <summary>
	/// Returns the stored dictionary itself, so edits change the inventory in memory. They persist
	/// only when a later SaveItemData runs. Unmatched type names return a fresh empty dictionary.
	/// </summary>
	public Dictionary<string,string> GetRealItemInfo(string _type,int _index)
	{
		Dictionary<string,string> info = new Dictionary<string, string> ();
		if (_type == "Weapon")
		{
			info = mWeaponContainer[_index];
		}
		else if (_type == "Helmet")
		{
			info = mArmorContainer[_index];
		}
		else if (_type == "Armor")
		{
			info = mArmorContainer[_index];
		}
		else if (_type == "Horse")
		{
			info = mHorseContainer[_index];
		}
		else if (_type == "Pet")
		{
			info = mPetContainer[_index];
		}
		return info;
	}

	/// <summary>
	/// Saves the item data.
	/// </summary>
	/// <param name="_type">write item type here.</param>
	/// <param name="_save">Unused.</param>
	public void SaveItemData(string _type,bool _save = false)
	{
		// For an unmatched type this empty list stays selected, so the save writes "<root></root>"
		// and a count of 0 under that type's keys.
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
			// Helmets live in the armor list, so they are saved under the Armor keys.
			_type = "Armor";
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if(_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if(_type == "Pet")
		{
			list = mPetContainer;
		}
		else if(_type == "Sub")
		{
			list = mSubItemContainer;
		}

		// Example: three armor items store "Armor_Count" = "Count_3" directly. The same pair then
		// goes into the synced-key record, which is re-serialised in full.
		csPlayerSecure.GetInstance ().SetString ( _type + "_Count","Count_"+ list.Count);

		SetPlayerSecureData (_type + "_Count","Count_"+ list.Count);

		string xml_data;
		xml_data = "<root>";
		for (int i = 0 ; i < list.Count ; ++i)
		{
			xml_data+= "<item>";
			foreach (var key_data in list[i].Keys)
			{
				// Keys become element names and values are inserted as raw text. A value
				// containing markup is therefore read back by InitItemInfo as the same inner XML.
				xml_data+="<"+ key_data + ">" + list[i][key_data]+"</"+key_data+">";
			}
			xml_data+="</item>";
		}
		xml_data+="</root>";
		csPlayerSecure.GetInstance().SetString("CurrentUser" + _type + "ItemList",xml_data);
	}

	/// <summary>
	/// Serialises every synced key into one item element under root, the shape InitItemInfo expects
	/// when reading "PlayerSecureInfo".
	/// </summary>
	public void SavePlayerSecureData(bool _save = false)
	{
		string xml_data;
		xml_data = "<root>";

		xml_data+="<item>";
		foreach (var key_data in mPlayerSecureContainer.Keys)
		{
			xml_data+="<"+ key_data + ">" + mPlayerSecureContainer[key_data]+"</"+key_data+">";
		}
		xml_data+="</item>";

		xml_data+="</root>";
		csPlayerSecure.GetInstance().SetString("PlayerSecureInfo",xml_data);
	}

	/// <summary>
	/// Removes from the live category list without saving. Callers such as SubItemCount save
	/// afterwards. An index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	public void ResetInfo(string _type,int _index)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if(_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if(_type == "Pet")
		{
			list = mPetContainer;
		}
		else if(_type == "Sub")
		{
			list = mSubItemContainer;
		}

		list.RemoveAt(_index);
	}

	/// <summary>
	/// The returned list is new, but its dictionaries are the stored ones. Reordering the list is
	/// harmless, while editing an entry changes the inventory.
	/// </summary>
	public List<Dictionary<string,string>> GetItemTypeList(string _type)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = new List<Dictionary<string,string>>(mWeaponContainer);
		}
		else if (_type == "Helmet")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if (_type == "Armor")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if(_type == "Horse")
		{
			list = new List<Dictionary<string,string>>(mHorseContainer);
		}
		else if(_type == "Pet")
		{
			list = new List<Dictionary<string,string>>(mPetContainer);
		}
		else if(_type == "Sub")
		{
			list = new List<Dictionary<string,string>>(mSubItemContainer);
		}

		return list;
	}

	/// <summary>
	/// Returns the count as text. Unknown types give "0".
	/// </summary>
	public string GetItemCount(string _type)
	{
		int count = 0;
		if (_type == "Weapon")
		{
			count = mWeaponContainer.Count;
		}
		else if (_type == "Helmet")
		{
			count = mArmorContainer.Count;
		}
		else if (_type == "Armor")
		{
			count = mArmorContainer.Count;
		}
		else if(_type == "Horse")
		{
			count = mHorseContainer.Count;
		}
		else if(_type == "Pet")
		{
			count = mPetContainer.Count;
		}
		else if(_type == "Sub")
		{
			count = mSubItemContainer.Count;
		}
		return count.ToString();
	}

	public string GetItemInfo(string _type,int _index,string _key)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

		// Past the end the result is "0" rather than an exception. A negative index or a missing
		// key still throws.
		if(list.Count > _index)
		{
			return list[_index][_key];
		}
		else
			return "0";
	}

	/// <summary>
	/// Searches by each item's "Key" entry, so every item in the list must have one or the lookup
	/// throws. When nothing matches the result equals list.Count, one past the last valid index.
	/// </summary>
	public int GetListIndex(string _type,string _key)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

		for(int i = 0; i < list.Count; i++)
		{
			if(list[i]["Key"] == _key)
			{
				return i;
			}
		}
		return list.Count;
	}

    public void ChangeIndexFirst(string _type,int _index)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

        // Swaps the chosen item with the front slot. For example, Weapon index 3 swaps with index
        // 0. Helmets use slot 1 instead of 0 because they share the armor list, and the whole list
        // is saved afterwards.
        Dictionary<string, string> temp_info = list[_index];
        if(_type != "Helmet")
		{
            if (_index != 0)
            {
                list[_index] = list[0];
                list[0] = temp_info;
            }
		}
        else
        {
            if (_index != 1)
            {
                list[_index] = list[1];
                list[1] = temp_info;
            }
        }

        if(_type == "Helmet")
			_type = "Armor";

        SaveItemData(_type, false);
	}


	/// <summary>
	/// Appends the same dictionary instance the caller passed in, so later edits through that
	/// reference change the stored item. The category is saved immediately.
	/// </summary>
	public void AddItemInfo(string _type,Dictionary<string,string> _info,bool _save = false)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
			_type = "Armor";
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

		list.Add(_info);
		SaveItemData(_type,_save);
	}

	/// <summary>
	/// Appends all entries in order, then saves once.
	/// </summary>
	public void AddItemInfo(string _type,List<Dictionary<string,string>> _info)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{			
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

		for(int i = 0; i < _info.Count; ++i)
			list.Add(_info[i]);
		
		SaveItemData(_type,false);
	}

	public void SetItemInfo(string _type,int _index,Dictionary<string,string>_info)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = mWeaponContainer;
		}
		else if (_type == "Helmet")
		{
			list = mArmorContainer;
		}
		else if (_type == "Armor")
		{
			list = mArmorContainer;
		}
		else if (_type == "Horse")
		{
			list = mHorseContainer;
		}
		else if (_type == "Pet")
		{
			list = mPetContainer;
		}
		else if (_type == "Sub")
		{
			list = mSubItemContainer;
		}

		// Replaces in place when the index exists, otherwise appends at the end. For example, with
		// two items and index 5 the entry becomes index 2.
		if(list.Count > _index)
		{
			list[_index] = _info;
		}
		else
		{
			list.Add(_info);
		}

		SaveItemData(_type,false);
	}

	/// <summary>
	/// Inserts or overwrites one key, then rewrites the whole "PlayerSecureInfo" string.
	/// </summary>
	public void SetPlayerSecureData(string _key, string _value)
	{
		if(mPlayerSecureContainer.ContainsKey(_key))
			mPlayerSecureContainer[_key]=_value;
		else 
			mPlayerSecureContainer.Add(_key,_value);

		SavePlayerSecureData();
	}

	public void SetPlayerSecureData(List<string> _key, List<string> _value,bool _save = false)
	{
		// Keys and values are paired by position, so _value must be at least as long as _key. A
		// repeated key in _key keeps the last value.
		for(int i = 0; i < _key.Count; ++i)
		{
			if(mPlayerSecureContainer.ContainsKey(_key[i]))
				mPlayerSecureContainer[_key[i]] = _value[i];
			else
				mPlayerSecureContainer.Add(_key[i],_value[i]);
		}

		SavePlayerSecureData(_save);
	}

	/// <summary>
	/// Sell item and remove item.
	/// </summary>
	/// <returns>void</returns>
	/// <param name="_type">Type.</param>
	/// <param name="_item">Item.</param>
	public void SellItem(string _type,Dictionary<string,string> _item)
	{
		if(_type == "Weapon")
		{
			mWeaponContainer.Remove(_item);
		}
		else if (_type == "Armor")
		{
			mArmorContainer.Remove(_item);
		}
		else if (_type == "Helmet")
		{
			mArmorContainer.Remove(_item);
		}
		else if (_type == "Pet")
		{
			mPetContainer.Remove(_item);
		}
		else if (_type == "Horse")
		{
			mHorseContainer.Remove(_item);
		}

		SaveItemData(_type,false);
	}

	/// <summary>
	/// When Sub Item use this.
	/// </summary>
	/// <param name="_type">Type.</param>
	/// <param name="_index">Index.</param>
	/// <param name="_count">Count.</param>
	public int SubItemCount(string _type,int _index,string _count)
	{
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = new List<Dictionary<string,string>>(mWeaponContainer);
		}
		else if (_type == "Helmet")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if (_type == "Armor")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if (_type == "Horse")
		{
			list = new List<Dictionary<string,string>>(mHorseContainer);
		}
		else if (_type == "Pet")
		{
			list = new List<Dictionary<string,string>>(mPetContainer);
		}
		else if (_type == "Sub")
		{
			list = new List<Dictionary<string,string>>(mSubItemContainer);
		}

		if(!list[_index].ContainsKey("Count"))
		{
			Debug.Log("Not Have Item");
			return -1;
		}

		string count = list[_index]["Count"];
		int nCount = int.Parse (count);
		nCount -= int.Parse (_count);

		if(nCount <= 0)
		{
            nCount = 0;
			// Removal goes through ResetInfo on the live list, because removing from the local
			// copy would not affect the inventory.
			ResetInfo(_type,_index);
		}
		else
		{			
			list[_index]["Count"] = nCount.ToString();
		}
		SaveItemData(_type,false);

        return nCount;
	}


	public void AddItemCount(string _type,int _index,string _count)
	{
		// The sound plays before any checks, including when the item turns out to have no Count.
		AudioController.Play("sound_0_12_item_get");
		List<Dictionary<string,string>> list = new List<Dictionary<string, string>>();
		if (_type == "Weapon")
		{
			list = new List<Dictionary<string,string>>(mWeaponContainer);
		}
		else if (_type == "Helmet")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if (_type == "Armor")
		{
			list = new List<Dictionary<string,string>>(mArmorContainer);
		}
		else if (_type == "Horse")
		{
			list = new List<Dictionary<string,string>>(mHorseContainer);
		}
		else if (_type == "Pet")
		{
			list = new List<Dictionary<string,string>>(mPetContainer);
		}
		else if (_type == "Sub")
		{
			list = new List<Dictionary<string,string>>(mSubItemContainer);
		}
		if(!list[_index].ContainsKey("Count"))
		{
			Debug.Log("Not Have Item");
			return;
		}
		string count = list[_index]["Count"];
		int nCount = int.Parse (count);
		nCount += int.Parse (_count);
		// Writes through the shared dictionary, for example "3" plus "2" stores "5". int.Parse
		// throws if either value is not numeric.
		list [_index] ["Count"] = nCount.ToString ();
		SaveItemData (_type,false);
	}
}
