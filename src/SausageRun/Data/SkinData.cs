/*
 * Loads the skin catalogue asset lazily and defines serializable icon containers. GetInfo looks up
 * a skin's information, treating None as Default. SkinIconPack returns the normal or locked sprite
 * for a sausage type and throws when no icon entry exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Data
{
    public class SkinData : ScriptableObject
    {
        public Color AchievementLockedTint;
        public GoldenSkinColorPack GoldenSkinColor;
        public List<SkinInformation> SkinList;
        
        private static SkinData _instance;

        public static SkinData Instance { get { return GetInstance(); } }
        
        public SkinInformation GetInfo(SkinType type)
        {
	        // None is treated as Default, so a caller with no chosen skin still gets information.
	        if( type == SkinType.None ) type = SkinType.Default;
	        // Returns null when the list has no entry for the type.
	        return SkinList.FirstOrDefault(element => element.Type == type);
        }

	    private static SkinData GetInstance()
	    {
		    if (_instance != null) return _instance;
		    return _instance = Resources.Load<SkinData>("Data/SkinData");
	    }
    }

    [Serializable]
    public class SkinIcon
    {
	    public SausageType Sausage;
	    public Sprite Normal;
	    public Sprite Locked;

	    public Sprite GetSprite(bool is_locked)
	    {
		    return is_locked ? Locked : Normal;
	    }
    }
    
    [Serializable]
    public class SkinIconPack
    {
	    public List<SkinIcon> Data;
	    
	    public Sprite GetNormal(SausageType sausage)
	    {
		    return Get(sausage, false);
	    }
	    
	    public Sprite GetLocked(SausageType sausage)
	    {
		    return Get(sausage, true);
	    }

	    public Sprite Get(SausageType sausage, bool is_locked)
	    {
		    // If a sausage type appears twice, the first matching entry wins.
		    var result = Data.FirstOrDefault(element => element.Sausage == sausage);
		    if (result != null) return result.GetSprite(is_locked);
		    throw new NullReferenceException(string.Format("missing icon for the {0} type", sausage));
	    }
    }
}
