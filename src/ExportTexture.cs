/*
 * Captures each object in turn to a PNG. A coroutine waits 0.1 seconds, copies the camera's render
 * texture to a file named after the object, then hides that object before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Rect = UnityEngine.Rect;

public class ExportTexture : MonoBehaviour
{
    public Camera renderCamera;
    public Transform[] objects;

    void Start()
    {
        StartCoroutine(Export());
    }

    IEnumerator Export()
    {
        int cnt = 0;

        foreach (Transform tr in objects)
        {
            yield return new WaitForSeconds(0.1f);

            cnt++;
            Debug.Log("deal export with " + cnt + ":" + tr.name);

            DumpRenderTexture(renderCamera.targetTexture, tr.name + ".png");
            tr.gameObject.SetActive(false);
        }

        Debug.Log("finished export");
    }

    public void DumpRenderTexture(RenderTexture rt, string pngOutPath)
    {
        // Reading pixels uses whatever RenderTexture is active, so the previous one is saved here
        // and restored after the file is written.
        var oldRT = RenderTexture.active;
        var tex = new Texture2D(rt.width, rt.height);
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();
        File.WriteAllBytes(pngOutPath, tex.EncodeToPNG());
        RenderTexture.active = oldRT;
        rt.Release();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
