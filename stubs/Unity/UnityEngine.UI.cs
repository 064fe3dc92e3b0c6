// Stand-in for Unity's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement): plain holders of
// what the scripts set; the host example reads them to show the screen and reloads the scene when asked.
namespace UnityEngine.UI {
  public class Graphic : Behaviour {
    public Color color = new Color(1, 1, 1, 1);
    public Material material;
  }
  public class Image : Graphic { }
  public class RawImage : Graphic { public Texture texture; }
  public class Text : Graphic { public string text = ""; }
  public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement {
  public struct Scene { public string name; }
  public static class SceneManager {
    // the scene that the host is asked to load at the end of the frame
    public static string loading;
    public static Scene GetActiveScene() => new Scene { name = "main" };
    public static void LoadSceneAsync(string sceneName) => loading = sceneName;
  }
}
