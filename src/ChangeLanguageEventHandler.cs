/*
 * Callback type for language changes; each handler receives the LanguageManager that raised it.
 */
using UnityEngine;
public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguage);
