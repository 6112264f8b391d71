/*
 * Describes one local notification as an editor-made asset, with a message per language.
 * PlayerPrefs keys record whether it was scheduled, when it shows and whether the player
 * interacted with it. IsShown reads the stored show time only after IsScheduled is true.
 */
using SausageRun;
using SausageRun.Data;
using UnityEngine;
using System;
using LanguageType = HyperCasual.Locale.LanguageType;

[CreateAssetMenuAttribute(fileName = "LocalNotificationDefine", menuName = "Data/LocalNotificationDefine")]
public class LocalNotificationDefine : ScriptableObject
{	
	public string nameID;	
	public double delay;	
	public string title;	
	public string message_english;
	public string message_japanese;
	public string message_korean;
	public string ticker;	
	public string callback;
	public string scheduledKey;
	public string showtimeKey;
	public string interactedKey;
	public bool logIntoDDNA;
	public int notifID;

	public bool IsScheduled()
	{		
		return PlayerPrefs.GetInt(scheduledKey, 0) == 1;
	}
	public bool IsShown()
	{   
		if(!IsScheduled())
			return false;

		// The show time is parsed as the string form of a DateTime.ToBinary value; an empty or
		// non-numeric string makes Convert.ToInt64 throw.
		string timeStr = PlayerPrefs.GetString(showtimeKey);		
		DateTime showTime = DateTime.FromBinary(Convert.ToInt64(timeStr));		
		// Counts as shown once the local time is at or past the stored show time.
		return DateTime.Compare(DateTime.Now, showTime) >= 0;
	}
	public bool IsInteracted()
	{
		return (PlayerPrefs.GetInt(interactedKey, 0) == 1);
	}
	public void SetScheduled()
	{
		PlayerPrefs.SetInt(scheduledKey, 1);	
	}
	public void SetShowtime(string showtime)
	{		
		PlayerPrefs.SetString(showtimeKey, showtime);
	}
	public void SetInteracted()
	{
		PlayerPrefs.SetInt(interactedKey, 1);
	}
	public string GetMessage()
	{
		//if you add a language, here too!
		switch (Singleton<GameplayUI>.Instance.Language)
		{
			case LanguageType.English:
			return message_english;
			case LanguageType.Japanese:
			return message_japanese;
			case LanguageType.Korean:
			return message_korean;
			// Languages without a case use the English message.
			default:
			return message_english;
		}
	}
}
