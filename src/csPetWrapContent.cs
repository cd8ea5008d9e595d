/*
 * Fills NGUI wrap-content rows with pets, four slots per row. UpdateItem turns a row's position
 * into a list offset and writes each slot's image, name, level, class, equip highlight, check mark
 * and click tag. SettingInfo must run first to supply the list and the receiver; SellMode, GetList
 * and mClassUpState change what later redraws show.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetWrapContent : UIWrapContent
{
	// 부모 오브젝트 
	private csPetBaseController mBaseController;

	/// <summary>
	/// Pet records read by UpdateItem; each needs Level, ImageName, Name and Class.
	/// </summary>
	private List<Dictionary<string,string>> mPetList = new List<Dictionary<string, string>>();
	private int mCount = 0;
	private csEventReceiver mListener;
	
	// 현재 상태 (판매중인가, 승급중인가)
	private bool mSelectMode = true;
	
	// 클래스업 상태 체크 
	public bool mClassUpState = false;
	
	// 세팅 	
	public void SettingInfo( List<Dictionary<string,string>> _list, int _count, csPetBaseController _listener )
	{
		mBaseController = _listener;
		mPetList = _list;
		mCount = _count;
		mListener = _listener;
		this.gameObject.SetActive(true);
	}
	
	// 현재 상태 갱신 
	public void SellMode( bool _mode )
	{
		mSelectMode = _mode;
	}
	
	// 리스트 가져오기 
	public void GetList( List<Dictionary<string,string>> _temp )
	{
		mPetList = _temp;
	}
	
	// 리스트 갱신 
	protected override void UpdateItem( Transform item, int index )
	{
		// 드래그에 상관없이 고정값을 출력해주는 wrapcontent에서 사용하는 리스트아이템의 순서 첨자 index. 
		int realindex = Mathf.RoundToInt(item.localPosition.y / itemSize);
		// The sign is dropped, so with itemSize 100 a row at y -300 is row 3 and shows pets 12 to
		// 15.
		realindex = Mathf.Abs(realindex);
		
		int target = realindex;
		
		if( realindex != 0 )
		{
			target = target * 4;
		}
		
		csPetItemListInfo temp = item.gameObject.GetComponent<csPetItemListInfo>();
		
		for( int i = 0; i < 4; ++i )
		{
			int realtarget = target + i;
			
			// Slots past the end of the list are hidden, so the last row may show fewer than four.
			if( mPetList.Count <= realtarget )
			{
				temp.mPetItemListInfo[i].gameObject.SetActive( false );
			}
			else
			{
				temp.mPetItemListInfo[i].gameObject.SetActive( true );
				
				csPetButtonInfo reform = temp.mPetItemListInfo[i];
				
				// 현재 장착중 표시
				string current = csPlayerSecure.GetInstance().GetString("CurrentPet");
				current = current.Replace("Current_", string.Empty );
				
				// The equipped pet, stored as "Current_" plus its index, gets the selected slot
				// sprite.
				if( current == realtarget.ToString() )
				{
					reform.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				}
				else
				{
					reform.GetComponent<UIButton>().normalSprite = "equip_slot";
				}

				if( mBaseController != null )
				{
					// The check mark appears only on slots in sell state whose index the parent
					// reports as checked; with no parent the mark is left as it was.
					if( reform.mSellState == true )
					{
						if( mBaseController.CheckObj( realtarget ) == true )
						{
							reform.mCheckObj.SetActive(true);
						}
						else
						{
							reform.mCheckObj.SetActive(false);
						}
					}
					else
					{
						reform.mCheckObj.SetActive(false);
					}
				}
				
				reform.mLevelLabel.text = mPetList[realtarget]["Level"];
				reform.mItemImage.spriteName = mPetList[realtarget]["ImageName"];
				reform.mNameLabel.text = mPetList[realtarget]["Name"];
				reform.mClassSprite.spriteName = ConverterClass( mPetList[realtarget]["Class"] );
				reform.mListener = mListener;
				reform.mIndex = realtarget.ToString();

				// Class-up mode wins over select mode, and sell is the fallback; the tag and
				// mIndex tell the receiver what a click means and which pet it hit.
				if( mClassUpState == true )
				{
					reform.mTag = "ClassUp";
				}
				else if( mSelectMode == true )
				{
					reform.mTag = "LevelUp";
				}
				else
				{
					reform.mTag = "ButtonActionSell";
				}
			}
		}
		
	}
	
	// 클래스 변환 
	private string ConverterClass( string _class )
	{
		if( _class == "C" )
		{
			return "rank_c";
		}
		else if( _class == "B" )
		{
			return "rank_b";
		}
		else if( _class == "A" )
		{
			return "rank_a";
		}
		else if( _class == "S" )
		{
			return "rank_s";
		}
		
		return string.Empty;
	}
}
