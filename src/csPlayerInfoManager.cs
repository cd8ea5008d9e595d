/*
 * Loads game tables from csXMLParserManager documents into string-keyed dictionaries, holds the
 * hero's field-value record and four underscore-joined class pools, and answers lookups by key.
 * GetInstance builds the one instance on first use and runs CustomInit, so every table is filled
 * before any getter is reached through it. Each table loader walks the root's records, takes the
 * first child's text as the record key and files the remaining children by element name. The hero
 * record and the pools are read from csPlayerSecure at load. The hero record is written back there
 * as a whole XML string on each change.
 */
using UnityEngine;
using System.Collections;using System.Xml;using System.Collections.Generic; /// <cs>
/// 유저정보매니저
/// 보안해야되는 정보는 여기서 저장하도록 하겠다.
/// </cs>
public class csPlayerInfoManager : MonoBehaviour 
{
#region MemberVars
    /// <summary>
    /// Flat hero record mapping element name to text. It is filled from the stored HeroInfo string
    /// and is replaced outright by AddHeroInfoDic.
    /// </summary>
    private Dictionary<string, string> mHeroInfoContainer = new Dictionary<string, string>();
    /// <summary>
    /// Keys carry an Enemy_ prefix added at load time. Callers pass the bare index and the getters
    /// add the prefix back.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mEnemyInfoContainer = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Keyed by each PetInfo record's first child. In the inner values, every literal backslash-n
    /// pair is turned into a newline.
    /// </summary>
    private Dictionary<string, Dictionary<string,string>> mPetInfoContainer = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// PetClassUpInfo records, laid out like the pet table and given the same newline conversion.
    /// </summary>
    private Dictionary<string, Dictionary<string,string>> mPetClassUpInfoContainer =new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// RidingInfo records, kept with their raw inner text and no newline conversion.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mHorseInfoContainer =new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// RidingLevelUpInfo records. GetHorseLevelUpCount expects outer keys shaped index_class and
    /// inner element names shaped Level_n.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mHorseLevelUpInfoContainer=new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// AvatarInfo records keyed by the first child's text, with literal backslash-n turned into
    /// newlines.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mAvatarInfoContainer= new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// SkillInfo records. GetSkillInfo(key, level) uses the level string as an inner element name,
    /// so it must match that name exactly.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mSkillInfoContainer= new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Filled from the BankVault document. GetArbeitInfo adds a Level_ prefix to the level, so
	/// first-child values there must have that shape to be found.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> mArbeitInfoCOntainer= new Dictionary<string, Dictionary<string, string>>();

	
	/// <summary>
	/// Current weapon class pool: tokens joined by underscores, 100 tokens in the default.
	/// SetWeaponRandom changes it only in memory, and ResetWeaponRandom both changes and stores it.
	/// </summary>
	private string mWeaponClassRandomContainer=string.Empty;
	/// <summary>
	/// Pet class pool. It is handled like the weapon pool, with its own key in csPlayerSecure.
	/// </summary>
	private string mPetClassRandomContainer=string.Empty;
	/// <summary>
	/// Horse class pool. Its default string is identical to the pet default.
	/// </summary>
	private string mHorseClassRandomContainer=string.Empty;
	/// <summary>
	/// Random box pool: reward names joined by underscores.
	/// </summary>
	private string mRandomBoxClassRandomContainer=string.Empty;
	
	/// <summary>
	/// Level-up thresholds kept in the document order of the HeroLevelUpPoint records, so index 0
	/// holds the first record's value.
	/// </summary>
	private List<BigInteger> mNextLevelPoint =new List<BigInteger>();
	#endregion
	/// <summary>
	/// Empty. Creation goes through AddComponent in GetInstance.
	/// </summary>
	public csPlayerInfoManager()
	{
		
	}
	
	
	
	
	/// <summary>
	/// Assigned only inside GetInstance. A component attached to a scene object by other means is
	/// not what GetInstance returns, and a later GetInstance call still creates a new object.
	/// </summary>
	public static csPlayerInfoManager _instance = null;
	/// <summary>
	/// Keeps the host object alive across scene loads, so the loaded tables and hero record survive
	/// a scene change.
	/// </summary>
	void Awake()
	{
	    DontDestroyOnLoad(transform.gameObject);
	}
	/// <summary>
	/// On the first call it creates a GameObject named PlayerInfoManager, attaches this component
	/// and runs CustomInit. Every later call returns that same instance. Creating a GameObject is a
	/// Unity main-thread operation, so the first call must happen there.
	/// </summary>
	public static csPlayerInfoManager GetInstance()
	{		
		if(_instance == null)
	    {
	        GameObject go = new GameObject("PlayerInfoManager");
	        go.AddComponent<csPlayerInfoManager>();
	        // On a fresh object this fetches the component AddComponent just attached.
	        _instance = go.GetComponent<csPlayerInfoManager >();
	        // _instance is already set when CustomInit runs. If CustomInit throws, later calls
	        // return the partly filled instance and do not run it again.
	        _instance.CustomInit();
	    }
		
		return _instance;
	}
	
	/// <summary> 초기화함수. 
	/// 여기에 XML컨테이너 내용을 가지고 Dictionary객체를 만들어준다.
	/// 매번 Parse하지 않도록.
	/// </summary> 
	public void CustomInit()
	{
		/// EnemyInfoParsing
		string strName = "EnemyStatus";
		// An XmlDocument with no root element yields a null DocumentElement. The HasChildNodes
		// call below would then throw and skip every later table.
		XmlDocument pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        XmlNode root  = pDoc.DocumentElement;
        // An empty root simply leaves the enemy table empty.
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				string Index = string.Empty;
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				// The first child's text becomes the key; for example, 12 is stored under
				// Enemy_12. The loop below starts at 1, so the key is not also stored as a field.
				Index = record.ChildNodes[0].InnerXml;                
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					// Name is the element's tag name, which becomes the field key that callers
					// later pass as _key.
					string element_name = record.ChildNodes[j].Name;
                    // InnerXml returns markup, so an escaped character such as an ampersand stays
                    // in entity form in the stored value. This holds for every table read below.
                    string value = record.ChildNodes[j].InnerXml;
					// Dictionary.Add throws on an element name repeated within one record, which
					// aborts the whole CustomInit.
					dicStatus.Add(element_name, value);
                }
				// An index repeated across records also throws here.
				mEnemyInfoContainer.Add("Enemy_" + Index,dicStatus);
            }
        }
		
		
		
		/// PetInfoParsing 
		strName = "PetInfo";
		// pDoc and root are reused for each table in turn. Each block fully replaces them before
		// use.
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				// Pet records are keyed by the first child's text with no prefix, which is the
				// form GetPetInfo takes.
				string Class = record.ChildNodes[0].InnerXml;               
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					// Turns each two-character backslash-n sequence into a real newline, so
					// multi-line text can be written on one line in the document.
					value =  value.Replace("\\n","\n");					
					dicStatus.Add(element_name, value);
                }
				mPetInfoContainer.Add(Class, dicStatus);
            }
        }		
		
		/// PetInfoClassUp
		strName = "PetClassUpInfo";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				string Class = record.ChildNodes[0].InnerXml;               
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					value =  value.Replace("\\n","\n");
					
					dicStatus.Add(element_name, value);
                }
				// Keys repeated across records throw here, as in the other tables.
				mPetClassUpInfoContainer.Add(Class, dicStatus);
            }
        }		
		/// RidingInfo
		strName = "RidingInfo";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				// Riding values skip the newline conversion and are kept as InnerXml returns them.
				string key = record.ChildNodes[0].InnerXml;
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					dicStatus.Add(element_name, value);
                }
				mHorseInfoContainer.Add(key, dicStatus);
            }
        }		
		/// RidingLevelUpInfo
		strName = "RidingLevelUpInfo";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				// This text must look like index_class, since GetHorseLevelUpCount joins its first
				// two arguments with an underscore to build the lookup key.
				string Key = record.ChildNodes[0].InnerXml;
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					dicStatus.Add(element_name, value);
                }
				mHorseLevelUpInfoContainer.Add(Key, dicStatus);
            }
        }		
		/// SkillInfoParsing
		strName = "SkillInfo";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				// Skill key. GetSkillInfo passes it unchanged, with no prefix.
				string Key = record.ChildNodes[0].InnerXml;
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					dicStatus.Add(element_name, value);
                }
				mSkillInfoContainer.Add(Key, dicStatus);
            }
        }		
		
		
		// HeroLevelUpPoint records feed mNextLevelPoint instead of a dictionary, so their order
		// matters and their keys do not.
		strName = "HeroLevelUpPoint";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                // Every record's second child is parsed as a base-10 BigInteger and appended once.
                // The list position, not a key, is what GetLevelUpPoint indexes.
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
				string Level=string.Empty;	
					Level = record.ChildNodes[1].InnerXml;
					Level =  Level.Replace("\\n","\n");
					Level =  Level.Replace("\\t","\t");
					BigInteger bReq = new BigInteger(Level,10);
					// A record with fewer than two children never reaches this line. Nothing is
					// appended for it, and each later record then takes an index one lower.
					mNextLevelPoint.Add(bReq);
					break;
                }
				
            }
        }		
		
		// Same layout and newline conversion as PetInfo, keyed by the first child's text for
		// GetAvatarInfo.
		strName = "AvatarInfo";
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				string Class = record.ChildNodes[0].InnerXml;               
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					value =  value.Replace("\\n","\n");
					dicStatus.Add(element_name, value);
                }
				mAvatarInfoContainer.Add(Class, dicStatus);
            }
        }
        
		
		
		
		/// BankVault 
		strName = "BankVault";
		// BankVault data goes into mArbeitInfoCOntainer and is read back through GetArbeitInfo.
		pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName(strName);
        root = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];
				string Class = record.ChildNodes[0].InnerXml;               
				Dictionary<string, string> dicStatus = new Dictionary<string, string>();
				
				
                for (int j = 1; j < record.ChildNodes.Count; j++)
                {
					string element_name = record.ChildNodes[j].Name;
                    string value = record.ChildNodes[j].InnerXml;
					value =  value.Replace("\\n","\n");
					dicStatus.Add(element_name, value);
                }
				mArbeitInfoCOntainer.Add(Class, dicStatus);
            }
        }		
		
		
		/// HeroInfo
		/// 초기에는 빈 컨테이너일 것이다. 
		string strXML = csPlayerSecure.GetInstance().GetString("HeroInfo");
		if(strXML == string.Empty)
		{
			/// 빈 문자열이라면 빈 xml 임의 생성			
			strXML = "<root></root>";
		}		
		XmlDocument xDoc = new XmlDocument();
		// LoadXml throws on malformed stored text. That stops CustomInit before the load flag and
		// the class pools are set.
		xDoc.LoadXml(strXML);
        XmlNode xRoot = xDoc.DocumentElement;
        if (xRoot.HasChildNodes)
        {            
            XmlNodeList xNodeList = xRoot.ChildNodes;
            for (int i = 0; i < xNodeList.Count; i++)
            {
                XmlNode node = xNodeList[i];
				// The children of every element under root are merged into one flat map. When two
				// such elements share a field name, the later one wins.
				for(int j=0; j < node.ChildNodes.Count; j++)
				{
					string element_name = node.ChildNodes[j].Name;
                    string value = node.ChildNodes[j].InnerText;
					// Because this branch overwrites, a field repeated in storage does not throw,
					// unlike the table loaders that use Add.
					if(mHeroInfoContainer.ContainsKey(element_name))
					{
						mHeroInfoContainer[element_name] = value;
					}
					else
					{
						mHeroInfoContainer.Add(element_name, value);
					}						
				}			
            }
        }
		
		
		
		
		
		
		// Reached only if every table and the hero record loaded without throwing. The class pools
		// below are read after this flag is written.
		csPlayerSecure.GetInstance().SetString("PlayerInfo_Load_Success","Y");
		// strName is reused here to hold each stored pool string in turn.
		strName = csPlayerSecure.GetInstance().GetString("WeaponClassRandomContainer");
		if(strName == string.Empty)
		{
			// Default pool: five chunks of 20 tokens, 100 tokens in all. The last chunk ends
			// without an underscore, so the joined string has no trailing separator.
			mWeaponClassRandomContainer = "B_B_A_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_A_B_B_B_A_B_B_B_A_B_B_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_B_B_B_A_B_B_B_A_B_B_A_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_A_B_B_A_B_A_B_B_B_B_B_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_B_A_B_B_B_A_B_B_B_S_B_B_B_B_B_B_B";			
		}
		else
		{
			// A stored pool replaces the default unchanged. Its length and content are whatever
			// was last saved.
			mWeaponClassRandomContainer = strName;	
		}
		
		
		
		
		strName = csPlayerSecure.GetInstance().GetString("PetClassRandomContainer");
		if(strName == string.Empty)
		{
			// Same 100-token layout as the weapon default. ResetPetRandom rebuilds this exact
			// string.
			mPetClassRandomContainer = "B_B_B_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
			mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_";
			mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_";
			mPetClassRandomContainer += "B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_B_B_B_B_B_";
			mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_S_B_B_B_B_B_B_B";			
		}
		else
		{
			mPetClassRandomContainer = strName;	
		}
		
		strName = csPlayerSecure.GetInstance().GetString("HorseClassRandomContainer");
		if(strName == string.Empty)
		{
			// Matches the pet default string token for token.
			mHorseClassRandomContainer = "B_B_B_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
			mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_";
			mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_";
			mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_B_B_B_B_B_";
			mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_S_B_B_B_B_B_B_B";			
		}
		else
		{
			mHorseClassRandomContainer = strName;	
		}
		
		
		
		
		
		strName = csPlayerSecure.GetInstance().GetString("RandomBoxClassRandomContainer");
		if(strName == string.Empty)
		{
			// Box default: reward names joined by underscores, ending in Gem with no trailing
			// separator.
			mRandomBoxClassRandomContainer = "Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_";
			mRandomBoxClassRandomContainer += "Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_";
			mRandomBoxClassRandomContainer += "Item-B_Item-B_Item-B_";
			mRandomBoxClassRandomContainer += "Horse-C_";
			mRandomBoxClassRandomContainer += "PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_";
			mRandomBoxClassRandomContainer += "Item-A_";
			mRandomBoxClassRandomContainer += "Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_";
			mRandomBoxClassRandomContainer += "Pet-C_";
			mRandomBoxClassRandomContainer += "Sub-B_Sub-B_Sub-B_";
			mRandomBoxClassRandomContainer += "Sub-A_";
			mRandomBoxClassRandomContainer += "Gem_Gem";	
		}
		else
		{
			mRandomBoxClassRandomContainer = strName;	
		}
		Debug.Log("InfoLoad_Success");
	}
	/// <summary>
	/// Restores the weapon default and stores it. SetWeaponRandom, by contrast, changes only the
	/// in-memory pool.
	/// </summary>
	public void ResetWeaponRandom()	
	{
			mWeaponClassRandomContainer = "B_B_A_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_A_B_B_B_A_B_B_B_A_B_B_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_B_B_B_A_B_B_B_A_B_B_A_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_A_B_B_A_B_A_B_B_B_B_B_B_B_B_B_B_B_";
			mWeaponClassRandomContainer += "B_B_B_B_A_B_B_B_A_B_B_B_S_B_B_B_B_B_B_B";
			// Saved under the same key CustomInit reads, so the reset pool is what the next load
			// sees.
			csPlayerSecure.GetInstance().SetString("WeaponClassRandomContainer",mWeaponClassRandomContainer);
	}
	/// <summary>
	/// Restores the pet default in memory and stores it under PetClassRandomContainer.
	/// </summary>
	public void ResetPetRandom()	
	{
		mPetClassRandomContainer = "B_B_B_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
		mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_";
		mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_";
		mPetClassRandomContainer += "B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_B_B_B_B_B_";
		mPetClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_S_B_B_B_B_B_B_B";			
			csPlayerSecure.GetInstance().SetString("PetClassRandomContainer",mPetClassRandomContainer);
	}
	/// <summary>
	/// Restores the horse default in memory and stores it under HorseClassRandomContainer.
	/// </summary>
	public void ResetHorseRandom()	
	{
		mHorseClassRandomContainer = "B_B_B_B_B_A_B_B_B_A_B_B_B_B_A_B_B_B_B_B_";
		mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_B_";
		mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_";
		mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_A_B_B_B_B_B_B_B_B_B_B_B_";
		mHorseClassRandomContainer += "B_B_B_B_B_B_B_B_B_B_B_B_S_B_B_B_B_B_B_B";			
			csPlayerSecure.GetInstance().SetString("HorseClassRandomContainer",mHorseClassRandomContainer);
	}
	/// <summary>
	/// Rebuilds the box pool and stores it under RandomBoxClassRandomContainer.
	/// </summary>
	public void ResetBoxRandom()
	{
		mRandomBoxClassRandomContainer = "Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_Item-C_";
		mRandomBoxClassRandomContainer += "Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_Gold_";
		mRandomBoxClassRandomContainer += "Item-B_Item-B_Item-B_";
		mRandomBoxClassRandomContainer += "PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_PetItem_";
		mRandomBoxClassRandomContainer += "Item-A_";
		mRandomBoxClassRandomContainer += "Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_Sub-C_";
		mRandomBoxClassRandomContainer += "Pet-C_";
		mRandomBoxClassRandomContainer += "Sub-B_Sub-B_Sub-B_";
		mRandomBoxClassRandomContainer += "Sub-A_";
		mRandomBoxClassRandomContainer += "Gem_Gem";	
			csPlayerSecure.GetInstance().SetString("RandomBoxClassRandomContainer",mRandomBoxClassRandomContainer);
	}
	/// <summary>
	/// Returns the in-memory pool. After a Set call it can differ from what is stored until the
	/// pool is reset or saved.
	/// </summary>
	public string GetBoxRandom()
	{
		return mRandomBoxClassRandomContainer;
	}
	public string GetWeaponRandom()
	{
		return mWeaponClassRandomContainer;
	}
	public string GetPetRandom()
	{
		return mPetClassRandomContainer;
	}
	public string GetHorseRandom()
	{
		return mHorseClassRandomContainer;
	}
	
	
	
	/// <summary>
	/// Writes nothing to csPlayerSecure. The next CustomInit reloads whatever is stored under
	/// RandomBoxClassRandomContainer.
	/// </summary>
	public void SetBoxRandom(string _str)
	{
		mRandomBoxClassRandomContainer = _str;
	}
	/// <summary>
	/// Memory only, like the other Set methods below.
	/// </summary>
	public void SetWeaponRandom(string _str)
	{
		mWeaponClassRandomContainer = _str;
	}
	public void SetPetRandom(string _str)
	{
		mPetClassRandomContainer = _str;
	}
	public void SetHorseRandom(string _str)
	{
		mHorseClassRandomContainer = _str;
	}
	/// <summary> 아바타(장비)정보 요청반환
	/// </summary> 
	public Dictionary<string, string> GetAvatarInfo(string _type)
	{
		// Returns the cached inner dictionary itself, so a caller's edits show up in later
		// lookups. An unknown type throws KeyNotFoundException.
		return mAvatarInfoContainer[_type];
	}	
	
	
	public string GetAvatarInfo(string _type, string _key)
	{
		// Each of the two lookups throws KeyNotFoundException when its key is absent.
		return  mAvatarInfoContainer[_type][_key];
	}
	
	/// <summary>
	/// 다음 레벨에 필요한 포인트를 반환
	/// </summary>
	/// <returns>
	/// The level up point.
	/// </returns>
	/// <param name='_level'>
	/// _level.
	/// </param>
	public BigInteger GetLevelUpPoint(int _level)
	{
		// Index 0 is the first HeroLevelUpPoint record. An index outside the list throws
		// ArgumentOutOfRangeException.
		return mNextLevelPoint[_level];
	}
	
	
	
	/// <summary>
	/// 스킬 수준에 대한 정보 요청
	/// </summary>
	/// <returns>
	/// The skill info.
	/// </returns>
	/// <param name='_key'>
	/// _key.
	/// </param>
	/// <param name='_level'>
	/// _level.
	/// </param>
	public string GetSkillInfo(string _key, string _level)
	{
		// Example: ("Fire", "Level_2") reads the Level_2 element of the SkillInfo record keyed
		// Fire. A missing key at either level throws.
		return mSkillInfoContainer[_key][_level];
	}		
	public Dictionary<string, string> GetSkillInfo( string _key)
	{
		// Returns the cached dictionary itself, not a copy.
		return mSkillInfoContainer[_key];	
	}
	
	/// <summary> 말 
	/// </summary>
	/// <returns>
	/// The horse info.
	/// </returns>
	/// <param name='_type'>
	/// _type.
	/// </param>
	/// <param name='_key'>
	/// _key.
	/// </param>
	public string GetHorseInfo(string _type, string _key)
	{
		// Type is the RidingInfo first-child text, and key is an element name in that record.
		return mHorseInfoContainer[_type][_key];
	}
	public Dictionary<string, string> GetHorseInfo(string _type)
	{
		return mHorseInfoContainer[_type];
	}
	
	/// <summary>
	/// Builds both keys. For example, ("3", "B", "7") reads
	/// mHorseLevelUpInfoContainer["3_B"]["Level_7"].
	/// </summary>
	public string GetHorseLevelUpCount(string _index, string _class, string _level)
	{
		return mHorseLevelUpInfoContainer[_index + "_" + _class]["Level_" + _level];
	}
	public Dictionary<string, string> GetHorseLevelUpCount(string _index, string _class)
	{
		// Same outer key as above. Returns every Level_n entry for that index and class.
		return mHorseLevelUpInfoContainer[_index + "_" + _class];
	}
	
	
	
	
	
	/// <summary>
	/// 펫 정보 요청 반환함수
	/// </summary>
	/// <returns>
	/// The pet info.
	/// </returns>
	/// <param name='_type'>
	/// _type.
	/// </param>
	/// <param name='_key'>
	/// _key.
	/// </param>
	public string GetPetInfo(string _type, string _key)
	{
		// Both levels of lookup throw KeyNotFoundException on an absent key.
		return mPetInfoContainer[_type][_key];
	}
	
	/// <summary>
	/// 펫 정보 반환
	///  여러개 필요할 때
	/// </summary>
	/// <returns>
	/// The pet info.
	/// </returns>
	/// <param name='_type'>
	/// _type.
	/// </param>
	public Dictionary<string, string> GetPetInfo(string _type)
	{
		// The returned dictionary is the cached one, so changes made to it persist in this
		// manager.
		return mPetInfoContainer[_type];
	}
	
	public string GetPetClassUpInfo(string _type, string _key)
	{
		// Reads one field of a PetClassUpInfo record keyed by its first child.
		return mPetClassUpInfoContainer[_type][_key];
	}
	public Dictionary<string, string> GetPetClassUpInfo(string _type)
	{
		return mPetClassUpInfoContainer[_type];
	}
	
	
	
	
	
	/// <summary> 몬스터 클래스 하나에 대한 정보 요청.
	/// </summary> 
	public string GetEnemyInfo(string _index, string _key)
	{
		// Adds the same prefix used at load, so index 12 finds the Enemy_12 record.
		string strValue = mEnemyInfoContainer["Enemy_" + _index][_key];
		return strValue;		
	}
	
	
	public Dictionary<string, string> GetEnemyInfo(string _index)
	{
		// Returns the whole cached field map of one enemy record.
		return mEnemyInfoContainer["Enemy_"+_index];	
	}
	/// <summary>
	///  캐릭터 정보 요청
	/// </summary>
	/// <returns>
	/// The hero info.
	/// </returns>
	/// <param name='_key'>
	/// _key.
	/// +------------------------------------------+------------------------------+
	/// |            Name            |    Value   |          Range/Memo          |
	/// +------------------------------------------+------------------------------+
	/// | userName       		     | String     |      Player Nickname         |
	/// | userId              	 | Number     |      Player Id               |
	/// | phoneNumber     		 | String     |      핸드폰 번호             |
	/// | email             	     | String     |       이메일                 |
	/// | recommander          	 | String     |아마 추천인 우정포인트 적립용 |
	/// | strength                 | Number     |      Decision in Code        |
	/// | spirit          		 | Number     |                              |
	/// | tough	                 | Number     |                              |
	/// | cuteness                 | Number     |                              |
	/// | unusual          		 | Number     |                              |
	/// | constitution             | Number     |                              |
	/// | hp                       | Number     |                              |
	/// | maxExp                   | Number     |                              |
	/// | level					 | Number	  |      1~100                   |
	/// | exp						 | Number     |                              |  
	/// | expStr                   | String     |                              |
	/// | expPer    	             | Number     |                              |
	/// | Favor                    | Number     |                              |
	/// | Diamond                  | Number     |                              |
	/// | Energy                   | Number     |                              |
	/// | Gold                     | Number     |                              |
	/// | MarginalPoint            | Number     |                              |
	/// | Decoration               | Number     |                              |
	/// | Wing                     | Number     |                              |
	/// | Deco                     | Number     |                              |
	/// | CHaractor_Slot           | Number     |                              |
	/// | Getin_Day                | Number     |                              |
	/// | Max_Pet_Slot             | Number     |                              |
	/// | Recharge_Money           | Number     |캐쉬                          |
	/// | Recommand_Friend         | Number     |                              |
	/// | Best_Level               | Number     |                              |
	/// | Best_morality            | Number     |                              |
	/// | Memo                     | String     |                              |
	/// | ClearMap                 | String     |아마 퀘스트용                 |
	/// | CurrentQuest             | String     |                              |
	/// | ClearQuest               | String     |                              |
	/// | Hide_OtherPlayer         | Number     |                              |
	/// | ETCItem                  | String     |                              |
	/// | OwnItem                  | String     |                              |
	/// | Skill0                   | Number     |                              |
	/// | Skill1                   | Number     |                              |
	/// | Skill2                   | Number     |                              |
	/// | Skill3                   | Number     |                              |
	/// | Skill4                   | Number     |                              |
	/// | Skill5                   | Number     |                              |
	/// | Skill6                   | Number     |                              |
	/// | Skill7                   | Number     |                              |
	/// | Skill8                   | Number     |                              |
	/// | Skill9                   | Number     |                              |
	/// | Volume_Effect            | Number     |                              |
	/// | Volume_Sound             | Number     |                              |
	/// | Character_Name           | String     |                              |
	/// | Current_Quest_Progress   | Number     |                              |
	/// | Search_Pet_Level         | Number     |                              |
	/// | Search_Pet_Skill_L       | Number     |                              | 
	/// | Search_Pet_Skill_C       | Number     |                              |
	/// | Search_Pet_Skill_R       | Number     |                              |
	/// | Search_Pet_Worthy        | Number     |                              |
	/// | Weapon_class             | String     |                              |
	/// | Weapon_index             | String     |                              |
	/// | Weapon_name              | String     |                              |
	/// | ObtainedWeapon_Class     | String     |                              |
	/// | ObtainedWeapon_Index     | String     |                              |
	/// | Shield_index             | String     |                              |
	/// | Shield_name              | String     |                              |
	/// | ObtainedShield_Class     | String     |                              |
	/// | ObtainedShield_Index     | String     |                              |
	/// | Helmet_Index             | String     |                              |
	/// | Helmet_Name              | String     |                              |
	/// | ObtainedHelmet_Class     | String     |                              |
	/// | ObtainedHelmet_Index     | String     |                              |
	/// | Armor_Index              | String     |                              |
	/// | Armor_Name               | String     |                              |
	/// | ObtainedArmor_Class      | String     |                              |
	/// | ObtainedArmor_Index      | String     |                              |
	/// | Pants_Index              | String     |                              |
	/// | Pants_Name               | String     |                              |
	/// | ObtainedPants_Class      | String     |                              |
	/// | ObtainedPants_Index      | String     |                              |
	/// | Gauntlet_Index           | String     |                              |
	/// | Gauntlet_Name            | String     |                              | 
	/// | ObtainedGauntlet_Class   | String     |                              |
	/// | ObtainedGauntlet_Index   | String     |                              |
	/// | Shoe_Index               | String     |                              |
	/// | Shoe_Name                | String     |                              |
	/// | ObtainedShoe_Class       | String     |                              |
	/// | ObtainedShoe_Index       | String     |                              |
	/// | Ring_Index               | String     |                              |
	/// | Ring_Name                | String     |                              |
	/// | ObtainedRing_Class       | String     |                              |
	/// | ObtainedRing_Index       | String     |                              |
	/// | Cloak_Index              | String     |                              |
	/// | Cloak_Name               | String     |                              |
	/// | ObtainedCloak_Class      | String     |                              |
	/// | ObtainedCloak_Index      | String     |                              |
	/// | Necklace_Index           | String     |                              |
	/// | Necklace_Name            | String     |                              |
	/// | ObtainedNecklace_Class   | String     |                              |
	/// | ObtainedNecklace_Index   | String     |                              | 
	/// | Glove_Index              | String     |                              |
	/// | Glove_Name               | String     |                              |
	/// | ObtainedGlove_Class      | String     |                              |
	/// | ObtainedGlove_Index      | String     |                              |
	/// | SetItem_Vip              | Number     |                              |
	/// | SetItem_Regen_hp         | Number     |                              |
	/// | SetItem_Regen_mp         | Number     |                              |
	/// | SetItem_Magic_Defense    | Number     |                              |
	/// | SetItem_Move_Speed       | Number     |                              |
	/// | SetItem_Exp              | Number     |                              |
	/// | SetItem_Decoration       | Number     |                              |
	/// | SetItem_Max_hp           | Number     |                              |
	/// | SetItem_Max_mp           | Number     |                              |
	/// | Ride_Index               | String     |                              |
	/// | Ride_name                | String     |                              |
	/// | ObtainedMount_Class      | String     |                              |
	/// | ObtainedMount_Index      | String     |                              |
	/// | Ride_Current_Level       | Number     |                              |
	/// | Ride_Current_Exp         | Number     |                              |
	/// | GuildQueue               | Number     |                              |
	/// | RankingInfo              | Date       |                              | 
	/// | IntervalEnergy           | Number     |                              |
	/// | DBPoint                  | Number     |                              |
	/// | FireItem                 | String     |                              |
	/// | WaterItem                | String     |                              |
	/// | WindItem                 | String     |                              |
	/// | EarthItem                | String     |                              |
	/// | DarkItem                 | String     |                              |
	/// | LightItem                | String     |                              |
	/// +------------------------------------------+------------------------------+
	/// </param>
	public string GetHeroInfo(string _key)
	{
		// Throws KeyNotFoundException for a field that was never loaded or set.
		string strValue = mHeroInfoContainer[_key];
		return strValue;
	}
	
	public string GetArbeitInfo(string _level, string _key)
	{
		// Example: level 3 reads the BankVault record keyed Level_3.
		string strValue = mArbeitInfoCOntainer["Level_" + _level][_key];
		return strValue;		
	}
	
	
	
	/// <summary>
	/// Keeps the caller's dictionary object itself rather than a copy. Later edits by the caller
	/// change this record but are stored only at the next save.
	/// </summary>
	public void AddHeroInfoDic(Dictionary<string, string> _info)
	{
		mHeroInfoContainer = _info;
		// Builds one root with a single item element, the shape the loaders flatten back into the
		// map.
		string strXml = "<root><item>";
		// Keys are written as element names without escaping. Each key must be a valid XML name,
		// or the next LoadXml of HeroInfo throws.
		foreach(string key in mHeroInfoContainer.Keys)
		{
			// Values are escaped as XML text. CustomInit reads them back with InnerText, so a
			// value comes back as it was set.
			strXml += "<" + key + ">" + System.Security.SecurityElement.Escape(mHeroInfoContainer[key]) + "</" + key + ">";
		}
		strXml += "</item></root>";
		// The whole record is rewritten on every save, replacing the previous string.
		csPlayerSecure.GetInstance().SetString("HeroInfo",strXml);
	}
	/// <summary>
	/// Key value를 가져 HeroInfo 에 설정한다.
	/// 이 함수 내부에서 컨테이너에 적용시키고, 즉시 XML화 시키는 작업을 한다.
	/// </summary>
	/// <param name='_key'>
	/// _key.
	/// </param>
	/// <param name='_value'>
	/// _value.
	/// </param>
	public void SetHeroInfo(string _key, string _value)
	{
		// Adds the field if it is new and overwrites it otherwise. The record never holds the same
		// key twice.
		if(mHeroInfoContainer.ContainsKey(_key))
		{
			mHeroInfoContainer[_key] = _value;	
		}
		else
		{
			mHeroInfoContainer.Add(_key,_value);	
		}					
		// Each call rebuilds and stores the full record, so a run of single-field calls rewrites
		// it once per call. The list overload applies many fields with one save.
		string strXml = "<root><item>";
		foreach(string key in mHeroInfoContainer.Keys)
		{
			strXml += "<" + key + ">" + System.Security.SecurityElement.Escape(mHeroInfoContainer[key]) + "</" + key + ">";
		}
		strXml += "</item></root>";
		csPlayerSecure.GetInstance().SetString("HeroInfo",strXml);
		
	}
	/// <summary>
	/// Batch form of SetHeroInfo. If the in-memory record is empty, it is first reloaded from
	/// storage, so fields missing from the lists are kept.
	/// </summary>
	public void SetHeroInfo(List<string> _key, List<string> _value)
	{
		string strXml = csPlayerSecure.GetInstance().GetString("HeroInfo");
		// Only an empty container triggers the reload. A non-empty one is taken as current and the
		// stored string is ignored.
		if(mHeroInfoContainer.Count==0)
		{
			if(strXml == string.Empty)
			{
				/// 빈 문자열이라면 빈 xml 임의 생성			
				strXml = "<root></root>";
			}		
			XmlDocument xDoc = new XmlDocument();
			// Throws on malformed stored text before any of the passed pairs are applied.
			xDoc.LoadXml(strXml);
	        XmlNode xRoot = xDoc.DocumentElement;
	        if (xRoot.HasChildNodes)
	        {            
	            XmlNodeList xNodeList = xRoot.ChildNodes;
	            for (int i = 0; i < xNodeList.Count; i++)
	            {
	                XmlNode node = xNodeList[i];
					for(int j=0; j < node.ChildNodes.Count; j++)
					{
						string element_name = node.ChildNodes[j].Name;
	                    string value = node.ChildNodes[j].InnerText;
						if(mHeroInfoContainer.ContainsKey(element_name))
						{
							mHeroInfoContainer[element_name] = value;
						}
						else
						{
							mHeroInfoContainer.Add(element_name, value);
						}						
					}			
	            }
	        }			
		}

		// The reload above is finished, so strXml can now be reused for the output.
		strXml = "<root><item>";
		/// 전달된 리스트만큼 돌면서 컨테이너에 푸쉬만 시킨다
		for (int i = 0; i < _key.Count; i++)
		{
			// Indexer assignment adds or overwrites. _value needs at least _key.Count entries, or
			// ArgumentOutOfRangeException is thrown after the earlier pairs are already applied in
			// memory but before anything is saved.
			mHeroInfoContainer[_key[i]] = _value[i];
		}
		
		/// 즉시 세이브
		foreach(string key in mHeroInfoContainer.Keys)
		{
			// Same escaping and layout as the other save paths, so CustomInit reads this string
			// back the same way.
			strXml += "<" + key + ">" + System.Security.SecurityElement.Escape(mHeroInfoContainer[key]) + "</" + key + ">";
		}
		strXml += "</item></root>";
		csPlayerSecure.GetInstance().SetString("HeroInfo",strXml);
		
	}	
	
	
}
