/*
 * Looks up translated strings and font names in text files under Localization, relative to the
 * working directory. The static GetTextByIdentifier picks a per-language reader. That reader loads
 * the whole language file, splits it on newlines and passes the lines to getText. Nothing is
 * cached, so every lookup rereads its file. getLanguageSpecificFontName works the same way with a
 * settings file and getFontName, and IntToLang turns a menu index into a language.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class Localizer {
	
	public Localizer() {}
	
	/// <summary>
	/// Returns an empty string for a language without a branch here, or for an identifier missing
	/// from its file.
	/// </summary>
	public static string GetTextByIdentifier(string identifier, Languages language) {
		
		Localizer lz = new Localizer();
		
		if(language == Languages.EN) {
			return lz.getENText(identifier);	
		}else if(language == Languages.DE) {
			return lz.getDEText(identifier);	
		}else if(language == Languages.RU) {
			return lz.getRUText(identifier);	
		}else if(language == Languages.ES) {
			return lz.getESText(identifier);	
		}else if(language == Languages.FR) {
			return lz.getFRText(identifier);	
		}else if(language == Languages.IT) {
			return lz.getITText(identifier);	
		}else if(language == Languages.NL) {
			return lz.getNLText(identifier);	
		}else if(language == Languages.PL) {
			return lz.getPLText(identifier);	
		}else if(language == Languages.PT) {
			return lz.getPTText(identifier);	
		}else if(language == Languages.BR) {
			return lz.getBRText(identifier);	
		}else if(language == Languages.SE) {
			return lz.getSEText(identifier);
		}
		
		return string.Empty;
		
	}
	
	/// <summary>
	/// Values 0 to 10 map in order to EN, DE, RU, ES, FR, IT, NL, PL, PT, BR, SE; any other value,
	/// negatives included, falls back to EN.
	/// </summary>
	public static Languages IntToLang(int i) { 
		if(i == 0) {
			return Languages.EN;
		}else if(i == 1) {
			return Languages.DE;
		}else if(i == 2) {
			return Languages.RU;	
		}else if(i == 3) {
			return Languages.ES;	
		}else if(i == 4) {
			return Languages.FR;
		}else if(i == 5) {
			return Languages.IT;	
		}else if(i == 6) {
			return Languages.NL;	
		}else if(i == 7) { 
			return Languages.PL;	
		}else if(i == 8) {
			return Languages.PT;	
		}else if(i == 9) {
			return Languages.BR;	
		}else if(i == 10) {
			return Languages.SE;
		}
		
		return Languages.EN;
		
	}
	
	/// <summary>
	/// Returns the second tab-separated field of the first line that starts with fontType, or empty
	/// if none does. For example, fontType Title and the line Title&lt;tab&gt;Arial give Arial.
	/// Prefix matching means Title also matches a line that starts with TitleBig.
	/// </summary>
	private string getFontName(string fontType, string[] content) {
		
		string fontName = string.Empty;
		foreach(string line in content) {
			if(line.StartsWith(fontType)) {
				fontName = line.Split('\t')[1];
				return fontName;
			}
		}
		return fontName;
	}
	
	public static string getLanguageSpecificFontName(Languages language, string fontType) {
		
		Localizer lz = new Localizer();
		
		return lz.getLangSpecFontName(language, fontType);
		
	}
	
	private string getLangSpecFontName (Languages language, string fontType) {
		
		// Concatenation turns the enum into its name, so DE reads Localization/DE_Settings.ini.
		string selectedLanguage = string.Empty + language;

		string fontName = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/"+selectedLanguage+"_Settings.ini");
		string content = sr.ReadToEnd();
		sr.Close();
		
	
		
		fontName = getFontName(fontType, content.Split('\n'));
		return fontName;
		
	}
	
	/// <summary>
	/// Waits for the first exact &lt;texts&gt; line, then for &lt;id="identifier"&gt;. The lines
	/// after it are joined with newlines up to the next exact &lt;/id&gt;, and the last newline is
	/// cut off. For example, the lines &lt;id="A"&gt;, Hello, World, &lt;/id&gt; give Hello, a
	/// newline, then World for A.
	/// </summary>
	private string getText(string identifier, string[] content) {
			
		
		bool bTextsStart = false;
		int i=0;
		
		bool transText = false;

		string text = string.Empty;
		
		foreach(string line in content) {
			
			if(line == "<texts>") {
				bTextsStart = true;	
			}
			
			// Lines before <texts> are never examined, so ids above it cannot match.
			if(bTextsStart == true) {
				
				if(line.StartsWith("<id=\"")) {
					// Removes the prefix and the closing "> to leave the bare id; for example,
					// <id="Title"> becomes Title.
					string id = line.Replace("<id=\"", string.Empty);
					id = id.Replace("\">", string.Empty);
					if(id == identifier) {
						transText = true;
					}
				}else {
					
					// While collecting, lines starting with <id= are left out of the text.
					if(transText && line != "</id>" && !line.StartsWith("<id=")) {
						
						text = text + line+"\n";
					}
					
					if(line == "</id>" && transText == true) {
						
						text = text.Substring(0,text.Length-1);
						return text;
					}
				}
						
				
			}
			
			i++;
		}
	
		// Reached when the identifier is absent or its closing </id> never appears.
		return string.Empty;
		
	}
	
	/// <summary>
	/// The per-language readers differ only in the file they open; each splits it on '\n' and hands
	/// the lines to getText.
	/// </summary>
	public string getDEText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/de-DE.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getENText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/en-GB.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getRUText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/ru-RU.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getESText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/es-ES.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getFRText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/fr-FR.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getITText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/it-IT.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getNLText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/nl-NL.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getPLText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/pl-PL.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getPTText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/pt-PT.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	/// <summary>
	/// BR reads the Brazilian Portuguese file, separate from PT's pt-PT.xml.
	/// </summary>
	public string getBRText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/pt-BR.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
	public string getSEText(string identifier) {
		
		string ret = string.Empty;
		
		StreamReader sr = new StreamReader("Localization/sv-SE.xml");
		string content = sr.ReadToEnd();
		sr.Close();
		
		ret = getText(identifier, content.Split('\n'));
		
		return ret;
		
	}
	
}
