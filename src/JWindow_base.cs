namespace Zensator
{
    public class JWindow_base : JObject
    {
        // Folder under Resources that window prefabs are loaded from.
        public static string GuiPath;

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
