/*
 * Drives the whole game through the Host's text commands, the way a player would, and checks the
 * result on the objects and components that GameObject.Find returns. Each test gets a new Host,
 * which loads the Menu scene, after pointing PlayerPrefs at a temporary file and deleting it. That
 * way the sliders start at their defaults rather than at values an earlier test saved. The helpers
 * below move from the menu into the game, pick planets the click commands can reach, and place the
 * ship where gravity can't disturb a measurement.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//The engine's state is shared, so the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//One test for each job that the game does, through the scenes that the host builds, with the rules they rest on beside them
public class JobTests
{
    Host host;

    //Each test starts the game anew, with settings of its own
    public JobTests()
    {
        // The path is set before the Host is built, so the scripts read the settings from this
        // file alone.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "psi-test-prefs");
        File.Delete(PlayerPrefs.path);
        host = new Host();
    }

    //From the menu through Play into the Game scene
    void Play()
    {
        // The first frame runs Start on the menu scripts. LoadGame only asks for a scene, and the
        // engine builds it at the end of a frame, so of the next two frames the second is the
        // first that starts the Game scene's scripts.
        host.Run("frames 1");
        host.Run("button LoadGame");
        host.Run("frames 2");
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static float Scale(string name)
    {
        return GameObject.Find(name).transform.localScale.x;
    }

    static GameObject[] Planets()
    {
        return GameObject.FindGameObjectsWithTag("Planet");
    }

    //The planets that a click by name reaches
    static GameObject[] Clickable()
    {
        // Where names repeat, only the planet that Find returns by its name is kept, because click
        // and rightclick look up their target the same way.
        return Planets().Where(p => GameObject.Find(p.name) == p).ToArray();
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        // Compares in the plane only, since the Game player sits at z -130.
        return ((Vector2)a - (Vector2)b).magnitude;
    }

    //Put the ship at rest where no planet pulls it
    static Rigidbody2D ShipInEmptySpace()
    {
        Rigidbody2D ship = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        do
        {
            // Retries random spots within 2500 of the centre until no planet is within 250. That
            // is beyond the pull range of 200 that the gravity test checks.
            ship.transform.position = new Vector3(Random.Range(-2500f, 2500f), Random.Range(-2500f, 2500f), -130f);
        }
        while (Planets().Any(p => Distance(p.transform.position, ship.transform.position) < 250f));
        // Zero velocity lets throttle, camera and wrap checks start from rest.
        ship.velocity = Vector2.zero;
        return ship;
    }

    //A planet, with an atmosphere if asked, that has no other planet within room
    static Planet Alone(float room, bool atmosphere)
    {
        // With atmosphere false any planet qualifies. First throws when none is that far from all
        // the others. With room 420 and the ship at most 210 from the chosen planet, every other
        // planet stays at least 210 from the ship, so only the chosen one pulls it.
        return Planets().Select(p => p.GetComponent<Planet>()).First(p => (p.hasAtmosphere || !atmosphere) && !Planets().Any(o => o != p.gameObject && Distance(o.transform.position, p.transform.position) < room));
    }

    [Fact]
    public void MenuPlayerOrbitsTheKeepPlanetWithItsPathDrawn()
    {
        host.Run("frames 1");
        GameObject planet = GameObject.Find("Planet2D");
        Transform player = GameObject.Find("Player").transform;
        float radius = Distance(player.position, planet.transform.position);
        Vector3 start = player.position;
        Assert.Equal(4000f, planet.GetComponent<Planet>().mass);
        // White is the SpriteRenderer's starting colour, so any other colour shows the planet was
        // tinted.
        Assert.NotEqual(new Color(1f, 1f, 1f), planet.GetComponent<SpriteRenderer>().color);
        for (int i = 0; i < 10; i++)
        {
            // Ten checks 30 frames apart cover 6 s of game time. At 9.55 on a radius of about
            // 43.9, the player sweeps about 1.31 rad in that time, a chord of about 53, so the
            // check after the loop is met only if the orbit really moved.
            host.Run("frames 30");
            Assert.InRange(Distance(player.position, planet.transform.position), radius * 0.98f, radius * 1.02f);
        }
        Assert.True(Distance(player.position, start) > radius);
        Assert.All(GameObject.FindGameObjectsWithTag("PredictionPoint"), p => Assert.InRange(Distance(p.transform.position, planet.transform.position), radius * 0.9f, radius * 1.1f));
    }

    [Fact]
    public void PathSlidersShowSetAndKeepTheirValues()
    {
        host.Run("frames 1");
        //With nothing saved, the first start keeps the defaults
        Assert.Equal(("500", "50"), (Text("DistanceValue"), Text("ResolutionValue")));
        host.Run("slider DistanceSlider 250");
        host.Run("slider ResolutionSlider 40");
        // The sliders clamp to their ranges (250 lies within 100 to 1000, 40 within 10 to 100).
        // The frames let the scripts read the new values and redraw the texts and the path.
        host.Run("frames 2");
        ProjectilePath path = GameObject.Find("Player").GetComponent<ProjectilePath>();
        Assert.Equal(("250", "40"), (Text("DistanceValue"), Text("ResolutionValue")));
        Assert.Equal((250f, 40f), (path.circleAmount, path.pathResolution));
        Assert.Equal(250, GameObject.FindGameObjectsWithTag("PredictionPoint").Length);
        //The options in the game read them and do the same
        Play();
        Assert.Equal(("250", "40"), (Text("DistanceValue"), Text("ResolutionValue")));
        host.Run("slider DistanceSlider 300");
        host.Run("frames 2");
        Assert.Equal(("300", "40"), (Text("DistanceValue"), Text("ResolutionValue")));
        Assert.Equal(300, GameObject.FindGameObjectsWithTag("PredictionPoint").Length);
        //The next start reads them back
        host = new Host();
        host.Run("frames 1");
        Assert.Equal(300f, GameObject.Find("DistanceSlider").GetComponent<Slider>().value);
        Assert.Equal(40f, GameObject.Find("ResolutionSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void MenuButtonsShowOptionsPlayAndQuit()
    {
        host.Run("frames 1");
        Assert.Equal(0f, Scale("OptionsPanel"));
        host.Run("button ShowPanel OptionsPanel");
        Assert.Equal(1f, Scale("OptionsPanel"));
        host.Run("button HidePanel OptionsPanel");
        Assert.Equal(0f, Scale("OptionsPanel"));
        host.Run("button LoadGame");
        // The frame counter counts across scenes: one menu frame and then two more give frame 3.
        Assert.StartsWith("Game frame 3", host.Run("frames 2"));
        Assert.NotNull(GameObject.Find("UIManager"));
        //Quit from the menu of a new start
        host = new Host();
        host.Run("button QuitGame");
        Assert.True(host.quit);
    }

    [Fact]
    public void WorldHasAHundredPlanetsMadeByTheRules()
    {
        Play();
        GameObject[] planets = Planets();
        Assert.Equal(100, planets.Length);
        // The player's path reads the same planets, in the same order, as the tag search returns.
        Assert.Equal(planets, GameObject.Find("Player").GetComponent<ProjectilePath>().planets);
        Assert.True(planets.Select(p => p.GetComponent<SpriteRenderer>().color).Distinct().Count() > 90);
        Assert.InRange(planets.Count(p => p.GetComponent<Planet>().hasAtmosphere), 5, 40);
        foreach (GameObject gameObject in planets)
        {
            Planet planet = gameObject.GetComponent<Planet>();
            Vector3 position = gameObject.transform.position;
            Assert.Matches("^[A-Z][a-z]+$", gameObject.name);
            Assert.InRange(gameObject.transform.localScale.x, 30f, 100f);
            Assert.InRange(position.x, -3000f, 3000f);
            Assert.InRange(position.y, -3000f, 3000f);
            Assert.DoesNotContain(planets, p => p != gameObject && Distance(p.transform.position, position) < 200f);
            if (planet.hasAtmosphere)
            {
                string[] elements = planet.atmosphereElements;
                Assert.NotNull(gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>());
                Assert.InRange(planet.atmosphereThickness, 0.5f, 5f);
                Assert.InRange(planet.atmosphereElementPercent, 50f, 100f);
                Assert.NotEqual(elements[0], elements[1]);
                //Oxygen first at under 60 percent, or second, and no carbon dioxide beside it, in a thick enough atmosphere
                bool oxygen = planet.atmosphereThickness > 1.5f && (elements[0] == "Oxygen" && elements[1] != "Carbon Dioxide" && planet.atmosphereElementPercent < 60 || elements[1] == "Oxygen" && elements[0] != "Carbon Dioxide");
                Assert.Equal(oxygen, planet.inhabitable);
            }
            // Inhabitable needs an atmosphere, and life needs inhabitable.
            Assert.False(planet.inhabitable && !planet.hasAtmosphere || planet.hasLife && !planet.inhabitable);
        }
    }

    [Fact]
    public void ThrottlePushesAlongTheHeadingAndHorizontalTurns()
    {
        Play();
        Rigidbody2D ship = ShipInEmptySpace();
        host.Run("axis Throttle 1");
        host.Run("frames 10");
        // In empty space only the throttle acts, so from rest the ship gains speed along +y, its
        // heading at the start, and none sideways.
        Assert.True(ship.velocity.y > 0.5f && System.Math.Abs(ship.velocity.x) < 0.01f);
        Assert.Equal(100f, GameObject.Find("rocketFire").GetComponent<ParticleSystem>().emissionRate);
        host.Run("axis Throttle 0");
        host.Run("axis Horizontal 1");
        host.Run("frames 20");
        Vector2 heading = ship.transform.up;
        Assert.True(heading.x > 0.05f);
        host.Run("axis Horizontal 0");
        // The velocity is taken before the second burn, so the difference holds only the push. Its
        // direction must match the heading, which a positive Horizontal has turned toward +x.
        Vector2 before = ship.velocity;
        host.Run("axis Throttle 1");
        host.Run("frames 10");
        Vector2 push = (ship.velocity - before).normalized;
        Assert.InRange(push.x * ship.transform.up.x + push.y * ship.transform.up.y, 0.99f, 1.01f);
    }

    [Fact]
    public void ShipWrapsAroundOnEachEdge()
    {
        Play();
        Transform ship = ShipInEmptySpace().transform;
        //Past each edge the ship comes back at the opposite one
        foreach (Vector3 edge in new[] { new Vector3(1f, 0f), new Vector3(-1f, 0f), new Vector3(0f, 1f), new Vector3(0f, -1f) })
        {
            // Each position lies half a unit past an edge. The dot product with the edge reads the
            // coordinate along it, which for (1, 0) turns 3000.5 into -3000.
            ship.position = edge * 3000.5f + new Vector3(0f, 0f, -130f);
            host.Run("frames 1");
            Assert.Equal(-3000f, ship.position.x * edge.x + ship.position.y * edge.y);
        }
    }

    [Fact]
    public void TimewarpSpeedsUpToEightWithThePeriodAndSlowsToAPauseWithout()
    {
        Play();
        foreach (float scale in new[] { 2f, 4f, 8f, 8f, 4f, 2f, 1f, 0f, 0f, 1f })
        {
            // A press with the "." key held speeds up, and at 8 it stays at 8. A press without the
            // key slows down, and at 0 it stays paused. Two frames are needed because the button
            // goes down in the first and up in the second.
            host.Run(scale > Time.timeScale || scale == 8f ? "press Timewarp ." : "press Timewarp");
            host.Run("frames 2");
            Assert.Equal(scale, Time.timeScale);
        }
    }

    [Fact]
    public void NearPlanetPullsTheShipAndItsAtmosphereDragsIt()
    {
        Play();
        Rigidbody2D ship = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        ParticleSystem burn = GameObject.Find("atmosphereBurn").GetComponent<ParticleSystem>();
        //Pulled by mass over distance squared within 200, not beyond
        Planet planet = Alone(420f, false);
        foreach (float distance in new[] { 190f, 210f })
        {
            ship.transform.position = planet.transform.position + new Vector3(distance, 0f);
            ship.velocity = Vector2.zero;
            host.Run("frames 1");
            // At timeScale 1 one frame is one fixed step of 0.02 on a body of mass 1 without drag,
            // so the velocity gained is the pull times 0.02. For example at 190 it is mass / 36100
            // * 0.02 toward the planet, and at 210 it is nothing.
            Assert.Equal(distance < 200f ? -planet.mass / (distance * distance) * 0.02f : 0f, ship.velocity.x, 0.00001f);
        }
        //In an atmosphere: drag, and the burn shows; out of it, neither
        planet = Alone(330f, true);
        // Sizes the atmosphere as ten times the child's world scale. The ship goes to half of
        // that, and then 5 past all of it.
        float atmosphere = planet.transform.GetChild(0).lossyScale.x * 10;
        ship.transform.position = planet.transform.position + new Vector3(atmosphere / 2, 0f);
        // The ship is given speed so that drag and the burn have motion to act on. The ship keeps
        // that speed for the check outside the atmosphere.
        ship.velocity = new Vector2(0f, 20f);
        host.Run("frames 1");
        Assert.True(ship.drag > 0f && burn.emissionRate > 0f);
        ship.transform.position = planet.transform.position + new Vector3(atmosphere + 5f, 0f);
        host.Run("frames 1");
        Assert.Equal((0f, 0f), (ship.drag, burn.emissionRate));
    }

    [Fact]
    public void PredictionPointsFollowTheFuturePathAndFade()
    {
        host.Run("frames 1");
        //At a resolution of 50 each point is one physics step further along
        host.Run("slider ResolutionSlider 50");
        host.Run("frames 1");
        GameObject[] points = GameObject.FindGameObjectsWithTag("PredictionPoint");
        Vector3[] predicted = points.Select(p => p.transform.position).ToArray();
        Transform player = GameObject.Find("Player").transform;
        for (int i = 0; i < 40; i++)
        {
            host.Run("frames 1");
            // The point at index i is where the player is after i + 1 more frames, since each
            // frame is one physics step.
            Assert.InRange(Distance(player.position, predicted[i]), 0f, 0.05f);
        }
        Assert.True(points[1].GetComponent<LineRenderer>().startColor.a > points[40].GetComponent<LineRenderer>().startColor.a);
    }

    [Fact]
    public void PredictionShowsNoPointPastOneThatMeetsAPlanet()
    {
        host.Run("frames 1");
        host.Run("slider ResolutionSlider 10");
        // At rest the menu player falls straight at the keep planet. That puts a point inside it,
        // where the distance is under half its scale (10 for a scale of 20).
        GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        host.Run("frames 1");
        Transform planet = GameObject.Find("Planet2D").transform;
        GameObject[] points = GameObject.FindGameObjectsWithTag("PredictionPoint");
        int met = System.Array.FindIndex(points, p => Distance(p.transform.position, planet.position) < planet.localScale.x / 2);
        // FindIndex gives -1 when no point meets the planet. The range also makes sure both groups
        // below have at least one point.
        Assert.InRange(met, 1, points.Length - 2);
        Assert.All(points.Take(met + 1), p => Assert.Equal(0.1f, p.GetComponent<LineRenderer>().widthMultiplier));
        Assert.All(points.Skip(met + 1), p => Assert.Equal(0f, p.GetComponent<LineRenderer>().widthMultiplier));
    }

    [Fact]
    public void CameraFollowsZoomsFliesToAPlanetAndResets()
    {
        Play();
        Rigidbody2D ship = ShipInEmptySpace();
        ship.velocity = new Vector2(5f, 10f);
        Transform camera = GameObject.Find("Main Camera").transform;
        host.Run("frames 1");
        // The camera leads the ship by a fifth of its velocity: at (5, 10) it sits 1 right of the
        // ship and 2 above it.
        Assert.Equal(ship.transform.position.x + ship.velocity.x / 5, camera.position.x, 0.01f);
        Assert.Equal(ship.transform.position.y + ship.velocity.y / 5, camera.position.y, 0.01f);
        // Scrolls far past each limit, so the zoom comes to rest at -135 and -500.
        host.Run("axis Mouse ScrollWheel 1000");
        host.Run("frames 2");
        Assert.Equal(-135f, camera.position.z);
        host.Run("axis Mouse ScrollWheel -1000");
        host.Run("frames 2");
        Assert.Equal(-500f, camera.position.z);
        host.Run("axis Mouse ScrollWheel 0");
        Transform planet = Clickable()[0].transform;
        host.Run("click " + planet.name);
        host.Run("frames 100");
        Assert.InRange(Distance(camera.position, planet.position), 0f, 0.1f);
        // The camera stops over the planet, backed off by its scale plus 200: a scale of 50 gives
        // z -250.
        Assert.Equal(-planet.localScale.x - 200, camera.position.z, 0.01f);
        host.Run("press ResetCam");
        host.Run("frames 2");
        Assert.Equal(ship.transform.position.x + ship.velocity.x / 5, camera.position.x, 0.01f);
        Assert.Equal(-150f, camera.position.z);
    }

    [Fact]
    public void MapViewStaysOverTheShip()
    {
        Play();
        Rigidbody2D ship = ShipInEmptySpace();
        ship.velocity = new Vector2(30f, -20f);
        host.Run("frames 5");
        // After five frames of motion the map camera sits over the ship at height -1000.
        Assert.Equal(new Vector3(ship.transform.position.x, ship.transform.position.y, -1000f), GameObject.Find("Map View").transform.position);
    }

    [Fact]
    public void ClickingAPlanetShowsItsInfoAndFire1HidesIt()
    {
        Play();
        Planet planet = Clickable().Select(p => p.GetComponent<Planet>()).First(p => p.hasAtmosphere);
        Assert.Equal(0f, Scale("PlanetInfoPanel"));
        host.Run("click " + planet.name);
        host.Run("frames 1");
        Assert.Equal(1f, Scale("PlanetInfoPanel"));
        Assert.Equal("Planet Name\n" + planet.name, Text("PlanetNameText"));
        // The mass is rounded, and the density and atmosphere thickness are shown as they are. The
        // composition gives the first element's share and the rest of the hundred for the second.
        Assert.Equal("Mass\n" + System.Math.Round(planet.mass), Text("PlanetMassText"));
        Assert.Equal("Density\n" + planet.density, Text("PlanetDensityText"));
        Assert.Equal("Atmosphere Density\n" + planet.atmosphereThickness, Text("PlanetAtmosphereText"));
        Assert.Equal("Atmosphere Composition\n" + System.Math.Round(planet.atmosphereElementPercent) + "% " + planet.atmosphereElements[0] + ", " + System.Math.Round(100 - planet.atmosphereElementPercent) + "% " + planet.atmosphereElements[1], Text("AtmosphereCompositionText"));
        Assert.Equal(planet.inhabitable ? "Inhabitable" : "Not Inhabitable", Text("IsInhabitableText"));
        Assert.Equal(planet.hasLife ? "Contains Life" : "Does Not Contain Life", Text("HasLifeText"));
        host.Run("press Fire1");
        host.Run("frames 1");
        Assert.Equal(0f, Scale("PlanetInfoPanel"));
    }

    [Fact]
    public void RightClickingAPlanetWithoutAtmosphereSaysSo()
    {
        Play();
        GameObject planet = Clickable().First(p => !p.GetComponent<Planet>().hasAtmosphere);
        // The host holds right mouse button 1 up only for the duration of the OnMouseOver call.
        host.Run("rightclick " + planet.name);
        host.Run("frames 1");
        Assert.Equal("Planet Name\n" + planet.name, Text("PlanetNameText"));
        Assert.Equal(("No Atmosphere", "Not Inhabitable", "Does Not Contain Life"), (Text("AtmosphereCompositionText"), Text("IsInhabitableText"), Text("HasLifeText")));
    }

    [Fact]
    public void StarsStayAroundTheCamera()
    {
        Play();
        Transform camera = GameObject.Find("Main Camera").transform;
        // Ordering by the negative distance picks the clickable planet farthest from the camera,
        // so the camera makes the longest flight.
        Transform planet = Clickable().OrderBy(p => -Distance(p.transform.position, camera.position)).First().transform;
        Assert.Equal(5000, GameObject.FindGameObjectsWithTag("Star").Length);
        host.Run("click " + planet.name);
        host.Run("frames 60");
        Assert.InRange(Distance(camera.position, planet.position), 0f, 0.1f);
        // Every one of the 5000 stars must lie within 1420 of the camera after the flight.
        Assert.All(GameObject.FindGameObjectsWithTag("Star"), s => Assert.InRange(Distance(s.transform.position, camera.position), 0f, 1420f));
    }

    [Fact]
    public void CancelPausesWithTheOptionsAndRestoresTheTimewarp()
    {
        Play();
        // Speeds up to 2, so the tests can see that the pause brings back 2 and not 1.
        host.Run("press Timewarp .");
        host.Run("frames 2");
        for (int i = 0; i < 2; i++)
        {
            host.Run("press Cancel");
            host.Run("frames 3");
            Assert.Equal((0f, 1f), (Time.timeScale, Scale("OptionsPanel")));
            if (i == 0)
            {
                // The first round unpauses with Cancel, and the second with ResumeGame and then
                // hiding the options panel. Both must restore the timewarp of 2 and a hidden
                // panel.
                host.Run("press Cancel");
            }
            else
            {
                host.Run("button ResumeGame");
                host.Run("button HidePanel OptionsPanel");
            }
            host.Run("frames 3");
            Assert.Equal((2f, 0f), (Time.timeScale, Scale("OptionsPanel")));
        }
        host.Run("button QuitGame");
        Assert.True(host.quit);
    }
}
