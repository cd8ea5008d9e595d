/*
 * MonoBehaviour whose constructor, Start, Update and Test have empty bodies.
 */
using UnityEngine;

public class csQuestEventController : MonoBehaviour 
{
	public csQuestEventController()
	{}
	
	void Start()
	{}
	
	
	
	
	
	public void Test()
	{
	
	}
	
	
	void Update ()
	{}
}
