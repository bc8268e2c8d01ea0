/*
 * Renders the attached camera into an off-screen texture at resWidth by resHeight, reads the
 * pixels back and saves them as a PNG in a screenshots folder under the data path. A shot is
 * requested by the K key, by TakeHiResShot or by setting the flag, and Update takes it that frame;
 * ExecuteInEditMode lets this run in the editor as well.
 */
using System;
using System.IO;
using UnityEngine;
[ExecuteInEditMode]
public class HiResScreenShots : MonoBehaviour
{
    public bool takeHiResShot = false;

    public int resWidth = 2550;
    public int resHeight = 3300;

    public static string ScreenShotName(int width, int height)
    {
        // The timestamp is only accurate to the second, so two shots of the same size in one
        // second get the same name and the later file overwrites the earlier one.
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                             Application.dataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    void Update()
    {
        if (!takeHiResShot)
            takeHiResShot |= Input.GetKeyDown("k");
        if (takeHiResShot)
        {
            GetScreenShot();
            takeHiResShot = false;
        }
    }

    public void GetScreenShot()
    {
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        GetComponent<Camera>().targetTexture = rt;
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        GetComponent<Camera>().Render();
        // ReadPixels copies from the active render texture, so rt must be made active after Render
        // and before the read. Both targets are then cleared so the camera draws to the screen
        // again.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(rt);
        byte[] bytes = screenShot.EncodeToPNG();
        DestroyImmediate(screenShot);
        string filename = ScreenShotName(resWidth, resHeight);
        // This creates the screenshots folder if it is absent before the file is written.
        Directory.CreateDirectory(Path.GetDirectoryName(filename));
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
    }
}
