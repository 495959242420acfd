/// <summary>
/// Record for one listed app: name, download link and image link, each empty until filled.
/// </summary>
public class ModelApp
{

    public string link;

    public string img;

    public string name;

    public ModelApp() {
        link = string.Empty;
        img = string.Empty;
        name = string.Empty;
    }
}
