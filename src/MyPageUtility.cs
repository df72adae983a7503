/*
 * Indexes the components under a root by GameObject name, then sets label text, sprites or click
 * actions through that index. Each setter does nothing when the key is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MyPageUtility {
    public static Dictionary<string, T> ListupComponent<T>(GameObject root, bool includeInactive = false) where T : Component
    {
        T[] components = root.GetComponentsInChildren<T>(includeInactive);
        Dictionary<string, T> dic = new Dictionary<string, T>();

        foreach(T c in components)
        {
            Component com = c;

            if(com == null)
            {
                continue; 
            }

            // With duplicate names, the first component returned is kept and later ones are
            // dropped. For example, with two children named "Title", only the first is stored.
            if(dic.ContainsKey(com.name))
            {
                continue;
            }

            dic.Add(com.name,c);
        }

        return dic;
    }

    public static void SetDictionaryLabel(Dictionary<string,UILabel> dic,string key, string text, UIFont bmp_font = null)
    {
        UILabel label = null;
        if(!dic.TryGetValue(key,out label))
        {
            return;
        }

        // A null font or text leaves the current value. An empty text string is still applied.
        if(bmp_font != null )
        {
            label.bitmapFont = bmp_font;
        }

        if(text != null)
        {
            label.text = text;
        }
    }

    public static void SetDictionarySprite(Dictionary<string,UISprite> dic,string key, UIAtlas atlas = null, string sprite_name = null)
    {
        UISprite sprite = null;
        if(!dic.TryGetValue(key,out sprite))
        {
            return;
        }

        if(atlas !=null )
        {
            sprite.atlas = atlas;
        }

        // A null or empty sprite name leaves the current sprite.
        if(string.IsNullOrEmpty(sprite_name) == false)
        {
            sprite.spriteName = sprite_name;
        }
    }

    public static void SetDictionaryClick(Dictionary<string,OnClickCallAction> dic,string key, System.Action act)
    {
        OnClickCallAction btn_action = null;
        if (!dic.TryGetValue(key, out btn_action))
        {
            return;
        }

        // A null action leaves the existing one, so this method cannot clear an action.
        if(act != null)
        {
            btn_action.m_Action = act;
        }
    }
}
