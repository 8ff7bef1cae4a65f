/*
 * Loads the Chinese and English string tables once at start. It clears both ManageData
 * dictionaries, waits one second, then reads Languagesconfig line by line. Each line of the form
 * key=Chinese/English adds the key to both tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

//SingletonMonoBehaviour<LocalizationManager>为单例模式
public class LocalizationManager : SingletonMonoBehaviour<LocalizationManager>
{
    // Start is called before the first frame update

    private IEnumerator enumerator;

    void Start()
    {
        enumerator = LoadLocalizationFile();
        OnLocalizationStart();
    }

    void OnLocalizationStart()
    {
        StartCoroutine(enumerator);
    }

    private IEnumerator LoadLocalizationFile()
    {
        Singleton<ManageData>.instance._Localization_Chinese.Clear();
        Singleton<ManageData>.instance._Localization_English.Clear();
        yield return new WaitForSeconds(1);
        var path = Application.streamingAssetsPath + "/Languagesconfig";
        // Read outside the try block, so a missing file throws out of the coroutine uncaught.
        string[] initString = File.ReadAllLines(path);
        string[] tempMessage = null;
        try
        {
            foreach (var t in initString)
            {
                if (!string.IsNullOrWhiteSpace(t))
                {
                    tempMessage = t.Split(new[] {'='});
                    // Lines with no '=' or with more than one are skipped.
                    if (tempMessage.Length == 2)
                    {
                        string[] resultAry = tempMessage[1].Split(new[] {'/'});
                        // For k=A/B, A goes to the Chinese table and B to the English one. A
                        // repeated key, or a value without '/', is skipped.
                        if (resultAry.Length >= 2 && !Singleton<ManageData>.instance._Localization_Chinese.ContainsKey(tempMessage[0]))
                        {
                            Singleton<ManageData>.instance._Localization_Chinese.Add(tempMessage[0], resultAry[0]);
                            Singleton<ManageData>.instance._Localization_English.Add(tempMessage[0], resultAry[1]);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        yield return 0;
    }
}
