namespace Zensator
{
    /// <summary>
    /// A scene is a GameObject that JSceneManager switches on and off; its name is the scene's name.
    /// </summary>
    public class JScene : JObject
    {
        public void Update()
        {
        }
    }
}
