/*
 * Reads resources embedded in the executing assembly. LoadTexture returns a resource's whole
 * content as bytes, or null when it cannot be opened. FileExists checks a name against
 * ListAllResources first.
 */
using System.IO;

namespace Unity.VisualScripting.TextureAssets
{
    public class ResourceLoader
    {
        public static byte[] LoadTexture(string path)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream imgStream = null;
            try
            {
                imgStream = assembly.GetManifestResourceStream(path);
            }
            catch (System.Exception exception)
            {
                // An opening failure is only written to the console; the stream stays null, so
                // null is returned.
                System.Console.Write(exception.Message);
            }

            if (imgStream != null)
            {
                byte[] byteArray = new byte[imgStream.Length];
                imgStream.Read(byteArray, 0, (int) imgStream.Length);
                imgStream.Close();
                return byteArray;
            }
            else
            {
                return null;
            }
        }

        public static string[] ListAllResources()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames();
        }

        public static bool FileExists(string path)
        {
            foreach (var s in ListAllResources())
            {
                // Both sides are trimmed, so surrounding whitespace is ignored, but matching stays
                // case-sensitive.
                if (s.Trim() == path.Trim())
                {
                    return true;
                }
            }

            return false;
        }

        public static string NormalizerPath(string path)
        {
            // For example, "icon.png" becomes "Assets.Resources.icon.png".
            return "Assets.Resources." + path;
        }
    }
}
