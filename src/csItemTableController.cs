/*
 * Loads item and item-combination data into two lookup tables behind a lazily created singleton
 * that survives scene loads. GetInstance builds the host GameObject on first call, then fills the
 * item table from the "ItemTable_nabi" XML document and the combination table from fixed recipes.
 * Item names and descriptions are localized through LO.SysString when stored. Both lookups return
 * null for an unknown key.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

public class csItemTableController : MonoBehaviour {
	
		private static csItemTableController _instance = null;
		
		/// <summary>
		/// Item key to item data, filled through SetItem; Dictionary.Add throws on a repeated key,
		/// so each key may appear only once in the XML.
		/// </summary>
		private    Dictionary<string, PlayerItemInfo> mDicContainer = new Dictionary<string, PlayerItemInfo>();
		/// <summary>
		/// Keyed by one ingredient, so each item can belong to only one recipe; it is not cleared
		/// before InitMixItemInfo adds to it.
		/// </summary>
		private    Dictionary<string, MixItemInfo> mMixContainer = new Dictionary<string, MixItemInfo>();
		
		private void Awake()
		{
				DontDestroyOnLoad(transform.gameObject);	
		}
		
		/// <summary>
		/// Awake runs inside AddComponent, so the object is already marked DontDestroyOnLoad before
		/// the tables are filled; later calls skip loading and return the same instance.
		/// </summary>
		public static csItemTableController GetInstance()
		{
				if( _instance == null )
				{
						GameObject obj = new GameObject( "csItemTableController" );
						obj.AddComponent< csItemTableController>();
						_instance = obj.GetComponent<csItemTableController>();	
						_instance.InitItemInfo();		
						_instance.InitMixItemInfo();
				}
			
				return _instance;
		}
		
		void Start ()
		{
				
		}

		public void InitItemInfo()
		{
				// Clearing first lets InitItemInfo run again without Add throwing on keys already
				// present.
				mDicContainer.Clear();
			
				XmlDocument xml = csXMLParserManager.GetInstance().GetXmlDocumentFileName("ItemTable_nabi");
				XmlNode xRoot = xml.DocumentElement;	
			
				
				if (xRoot.HasChildNodes)
				{
						XmlNodeList xNodeList = xRoot.ChildNodes;
					
						for (int i = 0; i < xNodeList.Count; i++)
						{
								XmlNode xNode = xNodeList [i];
							
								// Fields are read by position: child 0 is the key, child 1 the
								// description key, child 3 the mix flag; child 2 is not read.
								string _key = xNode.ChildNodes[0].InnerXml;
								string _desc = xNode.ChildNodes[1].InnerXml;
								string _mix = xNode.ChildNodes[3].InnerXml;
							
								// "Y" tags the item with event type "MIX" and "N" leaves it empty;
								// any other flag skips the row, so GetItemInfoKey returns null for
								// that key.
								if(_mix == "Y")
								{
										SetItem(_key, _desc, "MIX");
								}
								else if(_mix == "N")
								{
										SetItem(_key, _desc);
								}
						}
				}	
		}

		public void InitMixItemInfo()
		{
				// Each recipe is added twice with the ingredients swapped, so either one finds it;
				// for example both the match and the candle map to item_2_18_Candlelight. Only
				// this recipe passes a sound key.
				SetMixItemInfo( "item_2_18_matche", "item_2_19_candle", "item_2_18_Candlelight", LO.SysString("item_2_18_Candlelight_mix"), "sound_1_20_soundartist_lighter");
				SetMixItemInfo( "item_2_19_candle", "item_2_18_matche", "item_2_18_Candlelight", LO.SysString("item_2_18_Candlelight_mix"), "sound_1_20_soundartist_lighter");
			
				SetMixItemInfo( "item_2_15_smart_phone1", "item_3_13_auxiliary_battery", "item_3_13_smart_phone2", LO.SysString("item_3_13_smart_phone2_mix"));
				SetMixItemInfo( "item_3_13_auxiliary_battery", "item_2_15_smart_phone1", "item_3_13_smart_phone2", LO.SysString("item_3_13_smart_phone2_mix"));
			
				SetMixItemInfo( "item_3_20_AA_Battery", "item_2_15_mp3_player1", "item_3_20_mp3_player2", LO.SysString("item_3_20_mp3_player2_mix"));
				SetMixItemInfo( "item_2_15_mp3_player1", "item_3_20_AA_Battery", "item_3_20_mp3_player2", LO.SysString("item_3_20_mp3_player2_mix"));
			
				SetMixItemInfo( "item_3_5_diamond_key_head", "item_3_5_diamond_key_tail", "item_3_5_diamond_key", LO.SysString("item_3_5_diamond_key_mix"));
				SetMixItemInfo( "item_3_5_diamond_key_tail", "item_3_5_diamond_key_head", "item_3_5_diamond_key", LO.SysString("item_3_5_diamond_key_mix"));
			
				SetMixItemInfo( "item_1_5_nohead_doll", "item_1_1_dollhead", "item_1_1_doll", LO.SysString("item_1_1_doll_mix"));
				SetMixItemInfo( "item_1_1_dollhead", "item_1_5_nohead_doll", "item_1_1_doll", LO.SysString("item_1_1_doll_mix"));
		}
		
		public void SetItem( string _key, string _desckey, string _eventtype = "" )
		{
				PlayerItemInfo info = new PlayerItemInfo();
				info.mItemKey = _key;
				info.mItemName = LO.SysString(_key);
				// The description is localized from the description key with "_desc" appended.
				info.mItemDesc = LO.SysString(_desckey+"_desc");
				info.mEventType = _eventtype;

				mDicContainer.Add( _key, info );
		}
		
		public PlayerItemInfo GetItemInfoKey( string _key )
		{
				if( mDicContainer.ContainsKey( _key) == true )
				{
						return mDicContainer[_key];	
				}	
			
				return null;
		}
		
		/// <summary>
		/// Returns the recipe whose first ingredient is _key; mMixItemKey names the partner it
		/// combines with.
		/// </summary>
		public MixItemInfo GetMixItemInfo( string _key )
		{
				if( mMixContainer.ContainsKey( _key ) )
				{
						return mMixContainer[_key];	
				}
			
				return null;
		}
		
		public void SetMixItemInfo( string _key, string _mixItem, string _result, string _resultMessage, string _soundKey = "" )
		{
				MixItemInfo info = new MixItemInfo();
			
				info.mItemKey = _key;
				info.mMixItemKey = _mixItem;
				info.mResultItemKey = _result;
				info.mResultMessage = _resultMessage;
				info.mSoundKey = _soundKey;
			
				mMixContainer.Add( _key, info );
		}
    
}

public class MixItemInfo
{
		public string mItemKey = string.Empty;
		public string mMixItemKey = string.Empty;
		public string mResultItemKey = string.Empty;
		public string mResultMessage = string.Empty;
		public string mSoundKey = string.Empty;
}

public class PlayerItemInfo
{
		public string mItemKey = string.Empty;
		public string mItemName = string.Empty;
		public string mItemDesc = string.Empty;
		public string mEventType = string.Empty;
		public string mItemSprite = string.Empty;
}
