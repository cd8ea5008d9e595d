/*
 * Builds a lookup from a map position to the map it leads to. On Start, InitData reads the maplink
 * document and passes each record to SetInfo, which stores one csMapLinkedItem under a name_x_y
 * key. GetNextMapInfo rebuilds that same key from its arguments to find the link.
 */
using UnityEngine;
using System.Collections;using System.Xml;using System.Collections.Generic; public class csMapLinkedController : MonoBehaviour {
#region [Member Class]
    public Dictionary<string,csMapLinkedItem> mDataContainer =new Dictionary<string, csMapLinkedItem>();


#endregion
    public csMapLinkedController()
    {}


    void Start()
    {
        InitData();
    }
	void Update ()
    {}

    public void InitData()
    {
        XmlDocument pDoc = csXMLParserManager.GetInstance().GetXmlDocumentFileName("maplink");
        XmlNode root     = pDoc.DocumentElement;
        if (root.HasChildNodes)
        {            
            XmlNodeList pNodeList = root.ChildNodes;
            for (int i = 0; i < pNodeList.Count; i++)
            {
                XmlNode record = pNodeList[i];

                // Records with five or fewer children are skipped.
                if(record.ChildNodes.Count>5)
                {                    
                    // The first three children form the key and child 3 names the target map.
                    // Example: children Town, 2, 5, Cave, 10, 20 give key Town_2_5 with target
                    // Cave at (10, 20).
                    string pCurrentMapName = record.ChildNodes[0].InnerXml + "_" + record.ChildNodes[1].InnerXml + "_" + record.ChildNodes[2].InnerXml;
                    // int.Parse throws on non-numeric text, which ends InitData and skips every
                    // record after this one.
                    int CurrentX = int.Parse(record.ChildNodes[4].InnerXml);
                    int CurrentY = int.Parse(record.ChildNodes[5].InnerXml);
                    SetInfo(pCurrentMapName, record.ChildNodes[3].InnerXml, CurrentX, CurrentY);                  
                }
            }
        }
    }

    public void SetInfo(string _currentMap, string _nextMap,int _x, int _y)
    {
        csMapLinkedItem mItem = new csMapLinkedItem();
        mItem.mLinkedMapName = _nextMap;
        mItem.mLinkedPosition = new Vector2(_x, _y);
        // When two records share a key, the one read last replaces the earlier one.
        if (mDataContainer.ContainsKey(_currentMap))
        {
            mDataContainer[_currentMap] = mItem;
        }
        else
        {
            mDataContainer.Add(_currentMap, mItem);
        }
    }

    public csMapLinkedItem GetNextMapInfo(string _map,int _indexX,int _indexY)
    {
        csMapLinkedItem Info = null;
        // An unlinked position throws KeyNotFoundException. A key matches only if the document
        // writes x and y the way int.ToString would, e.g. 5 and not 05.
        Info = mDataContainer[_map + "_" + _indexX + "_" + _indexY];
        return Info;
    }
}
