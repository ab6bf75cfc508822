/*
 * Describes one selectable language: id, identifier, flag textures and label.
 */
using System;

[Serializable]
public class LanguageInformation {
	public int id;
	public string identifier;
	public string flagTextureName;
	public string flagTextureNameSelected; //Not used now
	public string text;
}
