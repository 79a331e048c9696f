// The start: does the engine's part for the game. It builds what the game's scene holds, with
// blank placeholders for art, and runs its frames from typed lines.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each typed line is one frame; it lists what the user does in that frame: key names, "mouse X
/// Y", "press", "release", "name TEXT", "wait N" and "show".
/// </summary>
public class Player
{
    public GameInfo game;
    private GameObject mainCamera;
    private Text gridText;
    private Text shotText;
    private Text fileName;

    public static void Main()
    {
        Player player = new Player();
        string line;
        while ((line = Console.ReadLine()) != null && player.Run(line))
        {
        }
    }

    public Player()
    {
        Scene.Clear();
        mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Scene.Add(mainCamera);
        gridText = MakeText("Grid Size Text");
        shotText = MakeText("Shot Text");
        fileName = MakeText("File Name");

        // Prefabs: not in the scene, so none of their scripts run.
        GameObject cell = new GameObject("Cell");
        cell.AddComponent<Renderer>();
        GameObject grid = new GameObject("GridObject");
        grid.AddComponent<FlowGrid>().cellSprite = cell;
        GameObject triangle = new GameObject("Triangle");
        triangle.AddComponent<Renderer>();
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Renderer>();
        ball.AddComponent<Particle>();

        GameObject info = new GameObject("GameInfo");
        game = info.AddComponent<GameInfo>();
        game.GridXSize = 10;
        game.GridYSize = 10;
        game.Triangle = triangle;
        Serialize("Camera", mainCamera);
        Serialize("Ball", ball);
        Serialize("GridObject", grid);
        Serialize("gridText", gridText);
        Serialize("shotText", shotText);
        Serialize("fileName", fileName);
        Scene.Add(info);
    }

    /// <summary>
    /// Runs the frames of one typed line; false once the game has quit.
    /// </summary>
    public bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        bool show = false;
        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "mouse":
                    Input.mousePosition = new Vector3(float.Parse(words[i + 1]), float.Parse(words[i + 2]), 0);
                    i += 2;
                    break;
                case "press":
                    Input.mouseButton = true;
                    break;
                case "release":
                    Input.mouseButton = false;
                    break;
                case "name":
                    // The rest of the line is the file name.
                    fileName.text = string.Join(" ", words.Skip(i + 1));
                    i = words.Length;
                    break;
                case "wait":
                    frames = int.Parse(words[++i]);
                    break;
                case "show":
                    show = true;
                    break;
                default:
                    Input.Press(words[i]);
                    break;
            }
        }
        for (int frame = 0; frame < frames && !Application.quitRequested; frame++)
        {
            Scene.RunFrame();
        }
        if (show)
        {
            Show();
        }
        return !Application.quitRequested;
    }

    // The camera's position, the texts, then each sprite that can be seen, in drawing order.
    void Show()
    {
        Vector3 position = mainCamera.transform.position;
        Console.WriteLine("Camera " + Number(position.x) + " " + Number(position.y) + " " + Number(position.z));
        Console.WriteLine(gridText.text);
        Console.WriteLine(shotText.text);
        Console.WriteLine(fileName.text);
        foreach (Renderer sprite in Scene.Objects.Select(obj => obj.GetComponent<Renderer>())
            .Where(sprite => sprite != null && sprite.material.color.a > 0).OrderBy(sprite => sprite.sortingOrder))
        {
            Color color = sprite.material.color;
            Quaternion rotation = sprite.transform.rotation;
            double angle = Math.Round(2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI, 2);
            Console.WriteLine(sprite.gameObject.name + " " + Number(sprite.transform.position.x) + " " + Number(sprite.transform.position.y)
                + " " + Number(color.r) + " " + Number(color.g) + " " + Number(color.b) + " " + Number(color.a)
                + " " + Number((angle % 360 + 360) % 360));
        }
    }

    static string Number(double value)
    {
        // Adding zero turns a rounded -0 into 0.
        return (Math.Round(value, 2, MidpointRounding.AwayFromZero) + 0.0).ToString("0.00");
    }

    Text MakeText(string name)
    {
        GameObject obj = new GameObject(name);
        Scene.Add(obj);
        return obj.AddComponent<Text>();
    }

    // As the engine's serializer fills in a private serialized field.
    void Serialize(string field, object value)
    {
        typeof(GameInfo).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, value);
    }
}
