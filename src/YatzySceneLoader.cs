/*
 * Keeps a stack of scenes loaded additively on top of the base scene. scenes and
 * disabledSceneObjects are parallel lists: entry n holds the n-th pushed scene and the markers
 * that push hid. PushScene hides the active YatzySceneDisableOnPushScene objects and loads the new
 * scene additively. PopScene unloads the top scene and then shows those objects again. LoadScene
 * replaces everything. On phones, scene names other than "Ad" get the "_iPhone" suffix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class YatzySceneLoader : MonoBehaviour
{
    List<string> scenes;
    List<YatzySceneDisableOnPushScene[]> disabledSceneObjects;

    public int GetLoadedScenesCount()
    {
        return scenes.Count;
    }

    void Awake()
    {
        scenes = new List<string>();
        disabledSceneObjects = new List<YatzySceneDisableOnPushScene[]>();
        DontDestroyOnLoad(gameObject);
    }

    public static bool IsPhoneAspectOneTwo()
    {
        float aspect = (float)Screen.width / Screen.height;
        // True for widths of 0.46 to 0.51 times the height. For example, 1080x2160 gives 0.5
        // (true) and 1080x1920 gives 0.5625 (false).
        return aspect > 0.46f && aspect < 0.51f;
    }

    public static bool IsPhone()
    {
        // Simulated phone
        if (Application.isEditor)
        {
            if (Screen.width < Screen.height)
            {
                return true;
            }
        }
        else if (!SetupScreenOrientation.IsTabletBasedOnSize())
        {
            return true;
        }

        return false;
    }

    public void LoadScene(string sceneName)
    {
        if (IsPhone() && sceneName != "Ad")
        {
            sceneName += "_iPhone";
        }

        // A single load replaces every pushed scene too.
        scenes.Clear();
        disabledSceneObjects.Clear();
        SceneManager.LoadScene(sceneName);
    }

    public void PushScene(string sceneName)
    {
        if (IsPhone() && sceneName != "Ad")
        {
            sceneName += "_iPhone";
        }

        YatzySceneDisableOnPushScene[] disableMe = FindObjectsOfType<YatzySceneDisableOnPushScene>();
        List<YatzySceneDisableOnPushScene> disabledObjects = new List<YatzySceneDisableOnPushScene>();

        foreach (YatzySceneDisableOnPushScene disable in disableMe)
        {
            // Markers already hidden by an earlier push, or inactive, are skipped, so each pop
            // shows again only what its own push hid.
            if (disable.IsPushedToSceneLoader || disable.gameObject == null || !disable.gameObject.activeInHierarchy)
            {
                continue;
            }

            disable.IsPushedToSceneLoader = true;
            disable.InvokeDisable();
            disabledObjects.Add(disable);
        }

        // An entry is added even when nothing was hidden, so both lists keep the same indices.
        disabledSceneObjects.Add(disabledObjects.ToArray());

        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        scenes.Add(sceneName);
    }

    public void PopScene()
    {
        StartCoroutine(PopSceneAsync());
    }

    IEnumerator PopSceneAsync()
    {
        int index = scenes.Count - 1;
        // Popping an empty stack only logs an error.
        if (index < 0)
        {
            Debug.LogError("Cannot pop index < 0");
            yield return null;
        }
        else
        {
            string sceneName = scenes[index];
            YatzySceneDisableOnPushScene[] toEnable = disabledSceneObjects[index];

            // The entry is removed before unloading finishes, so a second pop started in the
            // meantime takes the next scene down.
            scenes.RemoveAt(index);
            disabledSceneObjects.RemoveAt(index);

            yield return SceneManager.UnloadSceneAsync(sceneName);

            foreach (YatzySceneDisableOnPushScene o in toEnable)
            {
                // Objects destroyed while hidden are skipped.
                if (o == null || o.gameObject == null)
                {
                    continue;
                }

                o.InvokeEnable();



                // Cleared so that a later push can hide this object again.
                o.IsPushedToSceneLoader = false;
            }
        }
    }
}
