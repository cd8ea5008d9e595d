/*
 * Fills a seven-slot reward popup from a list of string dictionaries whose first entry is a Count
 * header, and hides itself when accepted. A header of "4" uses the first four csPackageInfo slots
 * and shifts the grid; any other value fills all seven.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPackagPopup : MonoBehaviour 
{
	public UILabel mTitleName;
	public GameObject mGirdObj;
	public List<csPackageInfo> mInfoList = new List<csPackageInfo>(); 
	
	public void ShowPackagPopup(List<Dictionary<string, string>> _info)
	{
		this.gameObject.SetActive(true);
		// Entry 0 is only a header and rewards start at index 1, so four slots need at least five
		// entries and seven slots at least eight.
		string _type = _info[0]["Count"];
		if(_type == "4")
		{
			this.mInfoList[4].gameObject.SetActive(false);
			this.mInfoList[5].gameObject.SetActive(false);
			this.mInfoList[6].gameObject.SetActive(false);
			
			Vector3 _position = this.mGirdObj.transform.localPosition;
			_position.x = -230f;
			this.mGirdObj.transform.localPosition = _position;
			for(int i = 1; i < 5; i++)
			{
				this.mInfoList[i - 1].SettingInfo(_info[i]);
			}
		}
		else
		{
			this.mInfoList[4].gameObject.SetActive(true);
			this.mInfoList[5].gameObject.SetActive(true);
			this.mInfoList[6].gameObject.SetActive(true);
			
			Vector3 _position = this.mGirdObj.transform.localPosition;
			_position.x = -390f;
			this.mGirdObj.transform.localPosition = _position;
			for(int i = 1; i < 8; i++)
			{
				this.mInfoList[i - 1].SettingInfo(_info[i]);
			}
		}
	}
	public void ButtonActionAccept()
	{
		csBGMManager.PlayEffect("sound_0_08_ui_ok");
		this.gameObject.SetActive(false);
	}
}
