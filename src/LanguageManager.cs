/*
 * Serves UI strings from a table with one row per language and one column per ETEXT_TAG value. The
 * chosen row's index sits in PlayerPrefs and is read again on each lookup, so a toggle shows on
 * the next GetText or SetText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's texts in each language; the chosen language is kept in PlayerPrefs.
/// </summary>
public class LanguageManager
{
    const string languageKey = "Language";

    static readonly string[] languageNames = { "English", "Português" };

    // One row per language, in ETEXT_TAG order.
    static readonly string[][] texts =
    {
        new[] { "Score", "Best", "Login", "Logout", "Play", "Options", "More games", "Language", "Paused", "Login to compare scores with your friends" },
        new[] { "Pontos", "Recorde", "Entrar", "Sair", "Jogar", "Opções", "Mais jogos", "Idioma", "Pausa", "Entre para comparar pontos com os seus amigos" },
    };

    public static LanguageManager Instance { get; } = new LanguageManager();

    static int Current
    {
        get { return PlayerPrefs.GetInt(languageKey, 0); }
    }

    /// <summary>
    /// id must be below the row's length, and the Vector2 passed is always zero.
    /// </summary>
    public TextData GetText(int id)
    {
        return new TextData(id, texts[Current][id], Vector2.zero);
    }

    public void SetText(ETEXT_TAG tag, Text text)
    {
        text.text = GetText((int)tag).Text;
    }

    public string CurrentLanguageName()
    {
        return languageNames[Current];
    }

    public static void ToggleNextLanguage()
    {
        PlayerPrefs.SetInt(languageKey, (Current + 1) % languageNames.Length);
    }

    public static void TogglePreviousLanguage()
    {
        // Adding Length - 1 keeps the sum non-negative before the modulo: from 0 with two
        // languages, (0 + 2 - 1) % 2 = 1.
        PlayerPrefs.SetInt(languageKey, (Current + languageNames.Length - 1) % languageNames.Length);
    }
}
