/*
 * Shows the promotion result. ShowClassUpPopup fills the title, the name with " LV." and the
 * level, the description and both sprites. The close tag or ButtonActionAccept hides it again.
 */
using UnityEngine;

public class csPetClassUpPopup : csEventReceiver 
{
	public UILabel mTitleLabel;
	public UILabel mNameLabel;
	public UILabel mDecLabel;
	
	public UISprite mItemSprite;
	public UISprite mClassSprite;

	public override void Listener(string _tag = "", System.Collections.Generic.Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if( _tag == "ButtonActionClose" )
		{
			ButtonActionAccept();
		}
	}

	public void ShowClassUpPopup( string _title
								, string _name
								, string _dec
								, string _item
								, string _class
								, string _level )
	{
		this.gameObject.SetActive( true );

		mTitleLabel.text = _title;
		// The level is shown as passed in: "1" after a successful promotion and "5" after a failed
		// one.
		mNameLabel.text = _name + " LV." + _level;
		mDecLabel.text = _dec;

		mItemSprite.spriteName = _item;
		mClassSprite.spriteName = ConverterClass( _class );
	}
	
	/// <summary>
	/// Unknown classes, including an empty one, give an empty sprite name.
	/// </summary>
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

	public void ButtonActionAccept()
	{
		this.gameObject.SetActive( false );
	}
}
