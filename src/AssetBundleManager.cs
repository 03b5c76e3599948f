/*
 * Serves assets by name from the game's asset bundles. No bundles ship with this build: the
 * manager is absent from the scene, Instance stays null and callers read Resources instead. If it is
 * placed, a bundle is read as the Resources folder of that name and the asset by its bare name.
 */
using System.IO;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager instance;
    public static AssetBundleManager Instance => instance;

    private void Awake()
    {
        instance = this;
    }

    public T GetResourceByName<T>(string name, string bundle) where T : Object
    {
        return Resources.Load<T>(bundle + "/" + Path.GetFileNameWithoutExtension(name));
    }
}
