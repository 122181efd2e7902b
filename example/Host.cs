//The host that does Unity's part for Psi: it builds the scenes, feeds the input, runs the frames and prints what the screen would show
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    //Set when the game quits
    public bool quit;
    int frame;
    //Buttons that go down in the next frame, with the key held then, and those that come up in it
    List<(string button, string key)> pressed = new List<(string button, string key)>();
    List<string> released = new List<string>();

    //A new start of the game, in the Menu scene
    public Host()
    {
        // Floats print and parse with a dot, as the commands and printed lines use, whatever the
        // machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.quitting += () => quit = true;
        // Time and Input are static and outlive an earlier Host in the same process, so a new
        // start resets the time scale and the axes.
        Time.timeScale = 1f;
        Input.axes.Clear();
        //The prefabs that the scripts load by name
        Resources.Add(Make("Planet2D", "Planet", typeof(SpriteRenderer), typeof(Planet)));
        Resources.Add(Make("Atmosphere", null, typeof(SpriteRenderer)));
        Resources.Add(Make("PredictionPoint", "PredictionPoint", typeof(LineRenderer), typeof(ProjectilePoint)));
        Resources.Add(Make("StarParticleObject", "Star", typeof(StarParticle)));
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        Engine.Load("Menu");
    }

    public static void Main()
    {
        Host host = new Host();
        string line;
        // The quit flag is checked before each read, so no line after a quit is carried out.
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            string answer = host.Run(line);
            if (answer != null)
            {
                Console.WriteLine(answer);
            }
        }
        if (host.quit)
        {
            Console.WriteLine("Psi has quit");
        }
    }

    static GameObject Make(string name, string tag, params Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        // A null tag leaves the tag the object was made with.
        gameObject.tag = tag ?? gameObject.tag;
        foreach (Type type in components)
        {
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    //The menu: the keep planet with the player in a circular orbit about it, the panels and the path settings
    static void Menu()
    {
        Make("Planet2D", "Planet", typeof(SpriteRenderer), typeof(Planet)).transform.localScale = new Vector3(20f, 20f, 20f);
        Make("PlanetInfoPanel", null);
        Make("OptionsPanel", null);
        Settings();
        Make("MenuSetup", null, typeof(MenuSetup));
        //The start speed of 9.55 is a circular orbit about the mass of 4000 at this distance
        Make("Player", null, typeof(Rigidbody2D), typeof(ProjectilePath)).transform.position = new Vector3(4000f / (9.55f * 9.55f), 0f);
    }

    //The game: the cameras, the player, the spawners, the info panel and the options
    static void Game()
    {
        Make("Main Camera", "MainCamera", typeof(Camera), typeof(CameraMovement));
        Make("Map View", null, typeof(Camera), typeof(PIPCamera));
        GameObject player = Make("Player", null, typeof(Rigidbody2D), typeof(PlayerMovement), typeof(ProjectilePath));
        player.transform.position = new Vector3(0f, 0f, -130f);
        //As Unity's loader does, set the player's serialized particle systems, on two children
        foreach (string field in new[] { "rocketFire", "atmosphereBurn" })
        {
            GameObject child = Make(field, null, typeof(ParticleSystem));
            child.transform.SetParent(player.transform);
            // The fields are private; a renamed field makes GetField give null and this line
            // throw.
            typeof(PlayerMovement).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player.GetComponent<PlayerMovement>(), child.GetComponent<ParticleSystem>());
        }
        Make("PlanetSpawner", null, typeof(PlanetSpawner));
        Make("StarSpawner", null, typeof(StarSpawner));
        Make("PlanetInfoPanel", null, typeof(PlanetInfoPanelScript), typeof(LineRenderer));
        foreach (string text in new[] { "PlanetNameText", "PlanetMassText", "PlanetDensityText", "PlanetAtmosphereText", "AtmosphereCompositionText", "IsInhabitableText", "HasLifeText" })
        {
            Make(text, null, typeof(Text));
        }
        // A scale of 0 is how panels are hidden; the options start hidden in the game.
        Make("OptionsPanel", null).transform.localScale = new Vector3(0f, 0f, 0f);
        Settings();
        Make("UIManager", null, typeof(UIManager));
    }

    //The path sliders and their value texts, set at the scripts' defaults of 500 points and a resolution of 50
    static void Settings()
    {
        Slider distance = Make("DistanceSlider", null, typeof(Slider)).GetComponent<Slider>();
        distance.minValue = 100f;
        distance.maxValue = 1000f;
        distance.value = 500f;
        Slider resolution = Make("ResolutionSlider", null, typeof(Slider)).GetComponent<Slider>();
        resolution.minValue = 10f;
        resolution.maxValue = 100f;
        resolution.value = 50f;
        Make("DistanceValue", null, typeof(Text));
        Make("ResolutionValue", null, typeof(Text));
    }

    //One frame, with the buttons that go down or come up in it
    void Frame()
    {
        // A pressed button is down in the next frame and up in the one after, so buttonsUp must be
        // read from released before released is replaced. E.g. "press Timewarp ." and two frames:
        // Timewarp down with "." held, then Timewarp up with no key.
        Input.buttonsUp = new HashSet<string>(released);
        Input.buttonsDown = new HashSet<string>(pressed.Select(p => p.button));
        Input.keys = new HashSet<string>(pressed.Select(p => p.key));
        released = pressed.Select(p => p.button).ToList();
        pressed.Clear();
        Engine.Frame();
        frame++;
    }

    //Carry out one command; the line it prints, or null
    public string Run(string line)
    {
        // Runs of spaces count as one, so an empty or blank line gives no words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        //The name after the command, and the same without its last word, the value
        string name = string.Join(" ", words.Skip(1));
        string head = string.Join(" ", words.Skip(1).SkipLast(1));
        // For "axis Mouse ScrollWheel 1000": name is "Mouse ScrollWheel 1000", head "Mouse
        // ScrollWheel", value 1000. A last word that is no number gives 0, so a bare "frames" runs
        // no frame.
        float.TryParse(words[^1], out float value);
        switch (words[0])
        {
            case "frames":
                // Stops early once a frame quits the game.
                for (int i = 0; i < value && !quit; i++)
                {
                    Frame();
                }
                GameObject player = GameObject.Find("Player");
                return Engine.sceneName + " frame " + frame + " timeScale " + Time.timeScale + " player " + player.transform.position + " velocity " + player.GetComponent<Rigidbody2D>().velocity;
            case "axis":
                Input.axes[head] = value;
                return null;
            case "press":
                // Without a key word, null goes in as the held key.
                pressed.Add((words[1], words.Length > 2 ? words[2] : null));
                return null;
            case "button":
                // The first behaviour, in scene order, whose type has a public method of that
                // name; the further words go in as string arguments, e.g. "button ShowPanel
                // OptionsPanel".
                MonoBehaviour script = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null);
                if (script == null)
                {
                    return "no script has " + words[1];
                }
                Engine.Call(script, words[1], words.Skip(2).ToArray());
                return null;
            case "list":
                GameObject[] tagged = GameObject.FindGameObjectsWithTag(name);
                return string.Concat(tagged.Select(o => Show(o) + "\n")) + tagged.Length + " tagged " + name;
        }
        GameObject target = GameObject.Find(words[0] == "slider" ? head : name);
        // Only these commands need the object; any other word falls through to the unknown-command
        // answer.
        if (!target && words[0] is "click" or "rightclick" or "slider" or "show")
        {
            return "no object named " + (words[0] == "slider" ? head : name);
        }
        switch (words[0])
        {
            case "click":
                // The message is sent at once, between frames.
                target.SendMessage("OnMouseUp");
                return null;
            case "rightclick":
                // Right button 1 reads as up only while OnMouseOver runs.
                Input.mouseButtonsUp.Add(1);
                target.SendMessage("OnMouseOver");
                Input.mouseButtonsUp.Clear();
                return null;
            case "slider":
                target.GetComponent<Slider>().value = value;
                return null;
            case "show":
                return Show(target);
        }
        return "unknown command " + words[0];
    }

    //One line for an object: where it is, and what it shows
    static string Show(GameObject gameObject)
    {
        string line = gameObject.name + " position " + gameObject.transform.position + " scale " + gameObject.transform.localScale;
        Text text = gameObject.GetComponent<Text>();
        Slider slider = gameObject.GetComponent<Slider>();
        Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
        LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
        ParticleSystem particles = gameObject.GetComponent<ParticleSystem>();
        if (text)
        {
            // Newlines become ": " so each object stays on one output line.
            line += " text \"" + text.text.Replace("\n", ": ") + "\"";
        }
        if (slider)
        {
            line += " value " + slider.value;
        }
        if (body)
        {
            line += " velocity " + body.velocity + " drag " + body.drag;
        }
        if (lineRenderer)
        {
            line += " width " + lineRenderer.widthMultiplier;
        }
        if (particles)
        {
            line += " emission " + particles.emissionRate;
        }
        return line;
    }
}
