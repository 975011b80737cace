/*
 * ScriptableObject holding readme content: common, dark and light style sheets, an icon, a title,
 * and sections each with heading, text, link text and URL.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{

	public UnityEngine.UIElements.StyleSheet commonStyle;
    public UnityEngine.UIElements.StyleSheet darkStyle;
    public UnityEngine.UIElements.StyleSheet lightStyle;
    public Texture2D icon;
    public string title;
    
    public Section[] sections;
    
    public bool loadedLayout;
    
    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
