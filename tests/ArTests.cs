/*
 * Checks the augmented-reality part: the AR button, the visibility and events of its image target,
 * the info menu it leads to, and the loader scene that on Android unpacks the target datasets
 * before the camera scene. The tests drive the player through Session commands, and they also call
 * the engine directly to send messages, load scenes and press keys. The Android test sets platform
 * and path variables for the engine and clears the platform afterwards.
 */
using UnityEngine;
using static Session;

// The AR part: the loader scene, the camera's target, the info menu.
public class ArTests
{
    [Fact]
    public void ArButtonLeadsToTheCameraWhoseTargetShowsTheModelAndLoadsTheMenu()
    {
        using var s = new Session();
        s.Do("tap Btn5");
        // Btn5 loads the camera scene, named main.
        Assert.Equal("main", Engine.SceneName);
        IsVisible model = Find<IsVisible>();
        GameObject mesh = model.transform.Find("Mesh").gameObject;
        // OnBecameVisible is sent by hand, and it must turn on the model's Mesh child.
        Engine.SendMessage(model.gameObject, "OnBecameVisible");
        Assert.True(mesh.activeSelf);
        // Losing the target hides the mesh but stays in the camera scene.
        s.Do("lost ImageTarget");
        Assert.Equal("main", Engine.SceneName);
        Assert.False(mesh.activeSelf);
        // Finding the target again shows the mesh and moves on to the MainMenu scene; mesh is
        // still the object found before the switch.
        s.Do("found ImageTarget");
        Assert.True(mesh.activeSelf);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void MenuPanelsOpenAndCloseAndShowArReturnsToTheApp()
    {
        using var s = new Session();
        s.Do("tap Btn5", "found ImageTarget");
        // Each panel is shown by Show plus its name and hidden by Hide plus its name, leaving no
        // block behind.
        foreach (string panel in new[] { "Photos", "Contacts", "Info", "Solist" })
        {
            s.Do("tap Show" + panel);
            Assert.NotEqual("", s.Block(panel));
            s.Do("tap Hide" + panel);
            Assert.Equal("", s.Block(panel));
        }
        // ShowAr leaves the menu for the app's MainScene.
        s.Do("tap ShowAr");
        Assert.Equal("MainScene", Engine.SceneName);
    }

    [Fact]
    public void OnAndroidTheDatasetsAreUnpackedFromTheObbThenTheCameraLoads()
    {
        using var s = new Session();
        // Walks up from the test output folder until a parent holds src/StreamingAssets, the
        // folder then given to the engine as streaming assets.
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "src/StreamingAssets"))) root = Path.GetDirectoryName(root);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        // A data path ending in .obb makes the loader unpack the datasets; the .apk path used
        // below makes it skip that step.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", "/data/app/concerthall/main.obb");
        Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(root, "src/StreamingAssets"));
        try
        {
            // Scene 2 holds the two loaders, which are found before RunUntilIdle lets them finish.
            Engine.LoadScene(2);
            LoadFirstBase first = Find<LoadFirstBase>();
            LoadTwoBase two = Find<LoadTwoBase>();
            Engine.RunUntilIdle();
            // Both bases, each a .dat and an .xml file, end up in the Vuforia folder under the
            // session's fresh persistent data path.
            foreach (string f in new[] { "Zlar.dat", "Zlar.xml", "vuforiaTest.dat", "vuforiaTest.xml" })
            {
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Vuforia", f)));
            }
            // Each loader's slider stops at 50.
            Assert.Equal(50f, first.sl.value);
            Assert.Equal(50f, two.sl.value);
            Assert.Equal("main", Engine.SceneName);

            // A file of each base missing from the shared folder, which is there: both are unpacked again.
            File.Delete(Path.Combine(Application.persistentDataPath, "Vuforia", "Zlar.xml"));
            File.Delete(Path.Combine(Application.persistentDataPath, "Vuforia", "vuforiaTest.dat"));
            Engine.LoadScene(2);
            Engine.RunUntilIdle();
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Vuforia", "Zlar.xml")));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Vuforia", "vuforiaTest.dat")));
            Assert.Equal("main", Engine.SceneName);

            // No expansion file: the datasets are in the package, the camera loads at once.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", "/data/app/concerthall/base.apk");
            Engine.LoadScene(2);
            Engine.RunUntilIdle();
            Assert.Equal("main", Engine.SceneName);
        }
        finally
        {
            // Only the platform is cleared; the other two variables are left as they were set.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        }
    }
}
