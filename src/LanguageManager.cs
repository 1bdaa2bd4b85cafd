/*
 * Loads the UI and tooltip strings for the chosen language from an XML text resource and tells the
 * UI when they change. A single instance survives scene loads, and on start and on each later
 * scene load it first hooks up every TextGroup in the scene, then applies the saved language or
 * one derived from the system language. SetLanguage stores the choice in PlayerPrefs, re-parses
 * the XML only when the language really changes, and always raises LanguageChanged so that
 * listeners pull fresh arrays through GetTranslationGroup and GetTooltips. The arrow keys cycle
 * through the languages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Display name from languageNames; it is assigned but never read in this class.
    /// </summary>
    private string currentLanguageName;

    /// <summary>
    /// Resource file name under Languages/, for example "eng" for English.
    /// </summary>
    private string currentLanguageDir;

    /// <summary>
    /// One tooltip entry parsed from an Element node; id is matched by Tooltip against the id a
    /// caller asks for.
    /// </summary>
    public struct TooltipContent
    {
        public int id;
        public string title;
        public string info;
        public string description;
    }

    public enum Language
    {
        English,
        German
    }

    public enum TextContentType
    {
        MainMenuKeyButtonNames,
        CharacterScreenCharacterStats,
        CommonsValue,
    }

    public enum TooltipContentType
    {
        PowerupContent,
        PassiveSkillContent,
        TokenContent,
        Miscellaneous
    }

    /// <summary>
    /// Inner texts of the KeyMenu elements, in document order.
    /// </summary>
    private string[] mainMenuKeyButtonNames;

    private TooltipContent[] tooltipsPowerups;
    private TooltipContent[] tooltipsPassiveSkills;
    private TooltipContent[] tooltipsTokens;
    private TooltipContent[] tooltipsMiscellaneous;

    /// <summary>
    /// Forces the first SetLanguage call to parse, since currentLanguage starts as English and
    /// would otherwise equal a saved English choice.
    /// </summary>
    private bool sceneLoadedFirstTime = true;

    public delegate void LanguageChangeAction();
    public static event LanguageChangeAction LanguageChanged;

    private Language currentLanguage;

    private static bool created;
    /// <summary>
    /// Both arrays are indexed by the Language value, so their order must match the enum: English
    /// is 0, German is 1.
    /// </summary>
    private string[] languageNames = { "English", "Deutsch" };
    private string[] languageDirs = { "eng", "ger" };

    void Start()
    {
        // The static flag keeps only the first instance; a copy in a reloaded scene destroys
        // itself.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;

            Setup();

            // Registered after the first Setup, so later scene loads rerun Setup for the newly
            // loaded TextGroups.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The language is unchanged, so SetLanguage skips parsing but still raises
        // LanguageChanged, which fills the texts of the new scene's groups.
        Setup();
    }

    private void Setup()
    {
        // Subscribing groups before SetLanguage means they receive the event that SetLanguage
        // raises.
        InitializeTextGroups();

        if (!PlayerPrefs.HasKey("Language"))
        {
            Language lang = ConvertSystemLanguageToGameLanguage(Application.systemLanguage);
            SetLanguage(lang);
        }
        else
        {
            // The stored int is cast straight back to the enum, so the saved value must be a valid
            // Language index.
            Language lang = (Language)PlayerPrefs.GetInt("Language");
            SetLanguage(lang);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SwitchToPreviousLanguage();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SwitchToNextLanguage();
        }
    }

    private void SwitchToNextLanguage()
    {
        // Wraps by the length of languageNames: from German (1), 1+1=2 is not below 2, so it goes
        // back to English.
        Language lang = currentLanguage + 1;
        if ((int)lang >= languageNames.Length)
        {
            lang = Language.English;
        }

        SetLanguage(lang);
    }

    private void SwitchToPreviousLanguage()
    {
        Language lang = currentLanguage - 1;
        if ((int)lang < 0)
        {
            // From English (0), -1 wraps to index 1, German.
            lang = (Language)(languageNames.Length - 1);
        }

        SetLanguage(lang);
    }

    private void ParseXML()
    {
        // Reads Resources/Languages/eng or Languages/ger as a TextAsset.
        TextAsset file = (TextAsset)Resources.Load("Languages/" + currentLanguageDir);

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(file.text);

        XmlNodeList keyNames = doc.DocumentElement.SelectNodes("/Translation/UI/KeyMenu/Element");

        mainMenuKeyButtonNames = new string[keyNames.Count];

        for (int i = 0; i < keyNames.Count; i++)
        {
            mainMenuKeyButtonNames[i] = keyNames[i].InnerText;
        }

        tooltipsPowerups = SetTooltipContents(doc, "Powerups");
        tooltipsPassiveSkills = SetTooltipContents(doc, "PassiveSkills");
        tooltipsTokens = SetTooltipContents(doc, "Tokens");
        tooltipsMiscellaneous = SetTooltipContents(doc, "Miscellaneous");
    }

    /// <summary>
    /// Each Element must have ID, Name, Info and Text children; ID goes through int.Parse, so it
    /// must be an integer. A category with no elements yields an empty array.
    /// </summary>
    private TooltipContent[] SetTooltipContents(XmlDocument document, string categoryName)
    {
        XmlNodeList tooltips = document.DocumentElement.SelectNodes("/Translation/Tooltips/" + categoryName + "/Element");
        TooltipContent[] tooltipContents = new TooltipContent[tooltips.Count];

        for (int i = 0; i < tooltips.Count; i++)
        {
            tooltipContents[i].id = int.Parse(tooltips[i].SelectSingleNode("ID").InnerText);
            tooltipContents[i].title = tooltips[i].SelectSingleNode("Name").InnerText;
            tooltipContents[i].info = tooltips[i].SelectSingleNode("Info").InnerText;
            tooltipContents[i].description = tooltips[i].SelectSingleNode("Text").InnerText;
        }

        return tooltipContents;
    }

    public void SetLanguage(Language language)
    {
        // Parsing and saving happen only on a real change or on the first call; the event below
        // fires either way.
        if (currentLanguage != language || sceneLoadedFirstTime)
        {
            sceneLoadedFirstTime = false;
            currentLanguage = language;
            currentLanguageDir = languageDirs[(int)language];
            currentLanguageName = languageNames[(int)language];

            // Persisting here lets the next Setup read the choice back instead of using the system
            // language.
            PlayerPrefs.SetInt("Language", (int)currentLanguage);
            ParseXML();

        }

        if (LanguageChanged != null)
            LanguageChanged();


    }

    public Language GetLanguage()
    {
        return currentLanguage;
    }

    /// <summary>
    /// German maps to German; every other system language falls back to English.
    /// </summary>
    public Language ConvertSystemLanguageToGameLanguage(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.German:
                return Language.German;
            default:
                return Language.English;
        }
    }

    /// <summary>
    /// Only the key menu group is served; every other content type returns null.
    /// </summary>
    public string[] GetTranslationGroup(TextContentType textContentType)
    {
        switch (textContentType)
        {
            case TextContentType.MainMenuKeyButtonNames:
                return mainMenuKeyButtonNames;
        }

        return null;
    }

    public TooltipContent[] GetTooltips(TooltipContentType tooltipContentType)
    {
        switch (tooltipContentType)
        {
            case TooltipContentType.PowerupContent:
                return tooltipsPowerups;
            case TooltipContentType.PassiveSkillContent:
                return tooltipsPassiveSkills;
            case TooltipContentType.TokenContent:
                return tooltipsTokens;
            case TooltipContentType.Miscellaneous:
                return tooltipsMiscellaneous;
        }

        return null;
    }

    /// <summary>
    /// Hands this manager to every TextGroup active in the current scene, and each one subscribes
    /// to LanguageChanged.
    /// </summary>
    private void InitializeTextGroups()
    {
        TextGroup[] textGroups = FindObjectsOfType<TextGroup>();

        for (int i = 0; i < textGroups.Length; i++)
        {
            textGroups[i].Init(this);
        }
    }

}
