/*
 * Base class with an empty virtual Listener that derived receivers can override to handle tagged
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이벤트 발생
/// </summary>
public class csEventReceiver : MonoBehaviour
{
	public virtual void Listener( string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null )
	{

	}
}
