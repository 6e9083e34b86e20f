using System.IO;
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks pictures with the system's file dialog, and saves and reads them back.
/// </summary>
public static class FileManager
{
    public enum FileType
    {
        Icon,
        Other
    }

    public enum MySaveAndReadPath
    {
        streamingAssetsPath
    }

    /// <summary>
    /// Blocks until the dialog closes. The chosen file's bytes come out and the image shows them;
    /// a cancelled dialog gives an empty array and leaves the image as it was.
    /// </summary>
    public static void OpenExistFile(UnityEngine.UI.Image image, out byte[] bytes, FileType type)
    {
        bytes = new byte[0];
        using (var openFileDialog = new OpenFileDialog())
        {
            openFileDialog.Filter = type == FileType.Icon ? "Icon (*.png)|*.png" : "Picture (*.png;*.jpg)|*.png;*.jpg";
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            bytes = File.ReadAllBytes(openFileDialog.FileName);
        }
        ShowImage(image, bytes);
    }

    /// <summary>
    /// An empty array is no picture, so nothing is written and the saved one stays.
    /// </summary>
    public static void SaveImage(byte[] bytes, string fileName, MySaveAndReadPath where)
    {
        if (bytes.Length == 0)
        {
            return;
        }
        Directory.CreateDirectory(GetPath(where));
        File.WriteAllBytes(Path.Combine(GetPath(where), fileName), bytes);
    }

    public static void ReadImage(UnityEngine.UI.Image image, string fileName, MySaveAndReadPath where)
    {
        string filePath = Path.Combine(GetPath(where), fileName);
        if (File.Exists(filePath))
        {
            ShowImage(image, File.ReadAllBytes(filePath));
        }
    }

    public static byte[] GetByteFromSprite(Sprite sprite)
    {
        return sprite.texture.EncodeToPNG();
    }

    private static void ShowImage(UnityEngine.UI.Image image, byte[] bytes)
    {
        Texture2D texture2D = new Texture2D(1, 1);
        texture2D.LoadImage(bytes);
        image.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
    }

    private static string GetPath(MySaveAndReadPath where)
    {
        return UnityEngine.Application.streamingAssetsPath;
    }
}
