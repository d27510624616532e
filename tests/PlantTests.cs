/*
 * Checks the plant's behaviour through the scene that Program.LoadScene builds, one scenario per
 * test. Each test gets a freshly loaded scene and advances time with Program.Run. The assertions
 * compare shown objects, coil material names, flow alpha, tap angles and positions at set points
 * in time. The waits are added up so each check falls just before or just after a step, read
 * through Program's Shown and AngleZ helpers and the local Coils and Alpha.
 */
using UnityEngine;
using Xunit;

// The scene lives in the engine stand-in's one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the scene that the example loads. Timed steps use frames of a quarter
/// second so that every wait ends on a frame.
/// </summary>
public class PlantTests {
    /// <summary>
    /// With quarter-second frames, the seconds in these tests are whole frame counts: 1.75 is 7
    /// frames and 12.75 is 51.
    /// </summary>
    const float Quarter = 0.25f;
    aufbau assembly;
    StartAnimation start;
    ButtonMitte mitte;

    /// <summary>
    /// xUnit makes a new instance per test, so every test reloads the scene and runs one extra
    /// quarter-second frame. By then Start has run and time is at 0.25 plus the load frame.
    /// </summary>
    public PlantTests() {
        Program.LoadScene();
        Program.Run(Quarter, Quarter);
        assembly = GameObject.FindObjectOfType<aufbau>();
        start = GameObject.FindObjectOfType<StartAnimation>();
        mitte = GameObject.FindObjectOfType<ButtonMitte>();
    }

    /// <summary>
    /// The same coil names as in Program. Only each coil's material name is joined, e.g. "Grey,
    /// Grey, Grey".
    /// </summary>
    static string Coils() {
        return string.Join(", ", System.Array.ConvertAll(new[] { "Rohrschlange", "Rohrschlange001", "Rohrschlange002" },
            name => GameObject.Find(name).GetComponent<MeshRenderer>().materials[0].name));
    }

    static float Alpha(GameObject flow) {
        // materials[0] is read instead of material, so checking the alpha never copies the
        // renderer's material.
        return flow.GetComponent<MeshRenderer>().materials[0].GetColor("_TopColor").a;
    }

    [Fact]
    public void AufbauResetsThePlantAndShowsEachStepAlone() {
        // Setting the running state first means the Aufbau click has something to reset: tap
        // angles, coil colours, positions and flows.
        mitte.Click();
        assembly.Click();

        Assert.Equal("Bodeneinheit 1, Bodeneinheit 2", Program.Shown(assembly.Bodeneinheiten));
        Assert.Equal("", Program.Shown(start.toEnable));
        Assert.Equal("Grey, Grey, Grey", Coils());
        Assert.All(start.watertaps, tap => Assert.Equal(Quaternion.identity, tap.transform.localRotation));
        Assert.Equal(Vector3.zero, assembly.Rohr.transform.localPosition);
        Assert.Equal(Vector3.zero, assembly.Zulauferhitzer.transform.localPosition);

        Assert.Equal("Kolonne", Program.Shown(assembly.toEnable));
        // The Kolonne step is still shown 1.75 s in and has given way to Verdampfer by 2 s. After
        // 4 more seconds no step is shown.
        Program.Run(1.75f, Quarter);
        Assert.Equal("Kolonne", Program.Shown(assembly.toEnable));
        Program.Run(Quarter, Quarter);
        Assert.Equal("Verdampfer", Program.Shown(assembly.toEnable));
        Program.Run(4, Quarter);
        Assert.Equal("", Program.Shown(assembly.toEnable));
    }

    [Fact]
    public void StartUpOpensTapsFadesFlowsInOrderAndStartsSpheresLast() {
        start.Click();
        // After 2.5 s the first tap is at 90 degrees and only the feed flow shows. Another 1.25 s
        // brings its alpha to 0.5.
        Program.Run(2.5f, Quarter);
        Assert.Equal(90, Program.AngleZ(start.watertaps[0]), 3);
        Assert.Equal("Feed_Zulauferhitzer", Program.Shown(start.toEnable));

        Program.Run(1.25f, Quarter);
        Assert.Equal(0.5f, Alpha(start.toEnable[0]), 3);
        Program.Run(1.25f, Quarter);
        Assert.Equal("Red, Grey, Grey", Coils());
        Assert.Equal("Feed_Zulauferhitzer, Fluid_Verdampfer", Program.Shown(start.toEnable));

        Program.Run(2.5f, Quarter);
        Assert.Equal("Red, Red, Grey", Coils());
        Assert.Equal("Feed_Zulauferhitzer, Fluid_Verdampfer, Dampf_Kolonne", Program.Shown(start.toEnable));
        // Time since the click is now 7.5 s. At 20.25 s the spheres are still off; one more
        // quarter second, 20.5 s, turns them on along with Fluid_Kondensator.
        Program.Run(12.75f, Quarter);
        Assert.False(start.kugeln.gameObject.activeSelf);
        Program.Run(Quarter, Quarter);
        Assert.True(start.kugeln.gameObject.activeSelf);
        Assert.True(start.toEnable[3].activeSelf);

        Program.Run(2.5f, Quarter);
        Assert.Equal("Red, Red, Blue", Coils());
        // At 23 s the second tap has barely begun turning and Produkt 1 is still off. By 25.5 s
        // both taps are at 45 degrees and Produkt 1 shows.
        Assert.InRange(Program.AngleZ(start.watertaps[1]), 0, 5);
        Assert.False(start.toEnable[4].activeSelf);
        Program.Run(2.5f, Quarter);
        Assert.Equal(45, Program.AngleZ(start.watertaps[1]), 3);
        Assert.Equal(45, Program.AngleZ(start.watertaps[2]), 3);
        Assert.True(start.toEnable[4].activeSelf);
    }

    [Fact]
    public void MitteSetsTheRunningStateAtOnce() {
        mitte.Click();

        // Angles are rounded to 3 places, since AngleZ goes through Atan2 and is not exact.
        Assert.Equal(new[] { 90.0, 45.0, 45.0 }, start.watertaps.ConvertAll(tap => System.Math.Round(Program.AngleZ(tap), 3)));
        Assert.Equal("Red, Red, Blue", Coils());
        Assert.Equal(new Vector3(0, mitte.RohrPos, 0), mitte.Rohr.transform.localPosition);
        Assert.Equal(new Vector3(0, mitte.ZulauferhitzerPos, 0), mitte.Zulauferhitzer.transform.localPosition);
        Assert.Equal("Feed_Zulauferhitzer, Fluid_Verdampfer, Dampf_Kolonne, Fluid_Kondensator, Produkt 1", Program.Shown(start.toEnable));
        Assert.Equal("", Program.Shown(assembly.toEnable));
        Assert.All(new[] { start.toEnable[0], start.toEnable[1], start.toEnable[3] }, flow => Assert.Equal(1, Alpha(flow)));
        for (int i = 0; i < mitte.textures.Count; i++) {
            // Each sign's renderer must hold the border first and its own material second,
            // compared element by element.
            Assert.Equal(new[] { mitte.TextureBorder, mitte.materials[i] }, mitte.textures[i].materials);
        }
    }

    [Fact]
    public void TasksRunsOneAnimationAtATime() {
        Tasks tasks = GameObject.FindObjectOfType<Tasks>();
        start.Click();
        assembly.Click();
        // Start is clicked before Aufbau. After 3 s no flow shows but Verdampfer does, so only the
        // later animation ran.
        Program.Run(3, Quarter);
        Assert.Equal("", Program.Shown(start.toEnable));
        Assert.Equal("Verdampfer", Program.Shown(assembly.toEnable));

        tasks.StopAll();
        // After StopAll, 2 more seconds leave Verdampfer showing: the assembly steps no longer
        // advance.
        Program.Run(2, Quarter);
        Assert.Equal("Verdampfer", Program.Shown(assembly.toEnable));

        tasks.StopAll();
        start.Click();
        Program.Run(2.5f, Quarter);
        Assert.Equal("Feed_Zulauferhitzer", Program.Shown(start.toEnable));
    }

    [Fact]
    public void SpheresShowTwoAtATimeInTurn() {
        mitte.Click();
        Assert.Equal("Kugel 1, Kugel 2", Program.Shown(start.spheres));
        // Each call is a single 0.1 s frame. The visible pair switches once per frame.
        Program.Run(0.1f, 0.1f);
        Assert.Equal("Kugel 3, Kugel 4", Program.Shown(start.spheres));
        Program.Run(0.1f, 0.1f);
        Assert.Equal("Kugel 1, Kugel 2", Program.Shown(start.spheres));
    }

    [Fact]
    public void CameraMovesByKeysWheelAndTouch() {
        Transform camera = Camera.main.transform;
        Vector3 begin = camera.position;
        // Each key is held 50 frames of 0.02 s, and the camera ends 4 units further along x and y.
        Program.Key(KeyCode.RightArrow, 1);
        Program.Key(KeyCode.UpArrow, 1);
        Assert.Equal(begin.x + 4, camera.position.x, 3);
        Assert.Equal(begin.y + 4, camera.position.y, 3);

        // The wheel at pixel height 300 moves the camera 2 units along z. At height 0 it does not
        // move.
        Program.Scroll(1, 300);
        Assert.Equal(begin.z + 2, camera.position.z, 3);
        Program.Scroll(1, 0);
        Assert.Equal(begin.z + 2, camera.position.z, 3);

        // Widening a pinch from 100 to 110 pixels moves the camera a further 40 units along z.
        Program.Pinch(100, 110);
        Assert.Equal(begin.z + 42, camera.position.z, 3);

        Vector3 before = camera.position;
        Program.Drag(100, 50, 1);
        Assert.True(camera.position.x < before.x);
        Assert.True(camera.position.y < before.y);

        // With useTouch off, pinch and drag must leave the camera exactly where it was.
        camera.GetComponent<MoveCamera>().useTouch = false;
        before = camera.position;
        Program.Pinch(100, 110);
        Program.Drag(100, 50, 1);
        Assert.Equal(before, camera.position);
    }

    [Fact]
    public void ResetCameraReturnsToTheStartPosition() {
        Vector3 begin = Camera.main.transform.position;
        Program.Key(KeyCode.LeftArrow, 1);
        Program.Pinch(100, 120);
        Assert.NotEqual(begin, Camera.main.transform.position);

        GameObject.FindObjectOfType<ResetCamera>().Reset();
        Assert.Equal(begin, Camera.main.transform.position);
    }

    [Fact]
    public void ExitQuits() {
        bool quit = false;
        System.Action quitting = () => quit = true;
        Application.quitting += quitting;
        GameObject.FindObjectOfType<Exit>().Click();
        // The handler is removed before asserting, so it does not stay on the static event into
        // later tests.
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
