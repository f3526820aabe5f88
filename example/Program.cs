// The start: plays the engine's host part. It builds the one scene, runs frames of game time and passes
// the player's typed commands; the game's own scripts do the rest.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// Scripts keyed by type name: BuildScene fills it, and Do, Land and Away look scripts up in it.
/// </summary>
public static class Program
{
    //The Scene's Scripts By Name
    static readonly Dictionary<string, MonoBehaviour> scripts = new Dictionary<string, MonoBehaviour>();

    /// <summary>
    /// Runs 0.1 s, which rounds to 5 frames of 0.02 s, so every script's Awake, OnEnable and Start
    /// have run before the first command is read.
    /// </summary>
    public static void Main()
    {
        BuildScene();
        Engine.Run(0.1f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Do(line))
            {
                Console.WriteLine("? not understood: " + line);
            }
        }
    }

    //Builds The Scene As The Editor Would Have Saved It
    public static void BuildScene()
    {
        // The screen is kept so it can be put back after building; Console.Error is not muted, so
        // errors while building still show.
        TextWriter screen = Console.Out;
        Console.SetOut(TextWriter.Null); //Loading The Scene Shows Nothing
        scripts.Clear();

        //Every Script On Its Own Object, The Home Screen's First So That Its Start Runs First
        IEnumerable<Type> scriptTypes = typeof(DiceController).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))).OrderBy(t => t != typeof(HomeSceneScript));
        foreach (Type scriptType in scriptTypes)
        {
            GameObject scriptObject = new GameObject(scriptType.Name);
            MonoBehaviour script = (MonoBehaviour)scriptObject.AddComponent(scriptType);
            // These two get an AudioSource on their own object, so GetComponent<AudioSource> there
            // finds one instead of null.
            if (scriptType == typeof(DiceController) || scriptType == typeof(ClickyGameScript))
            {
                scriptObject.AddComponent<AudioSource>();
            }
            scripts[scriptType.Name] = script;

            //Blank Placeholders For Unset Engine Fields
            foreach (FieldInfo field in scriptType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only public fields that are still null and typed from a UnityEngine namespace,
                // UnityEngine.UI included, are filled; value-type fields are never null, and a
                // type without a namespace gives null, which is not true, so both are skipped.
                if (field.GetValue(script) != null || field.FieldType.Namespace?.StartsWith("UnityEngine") != true)
                {
                    continue;
                }
                UnityEngine.Object placeholder;
                // A GameObject field stands for a page, made inactive so that FindWithTag and
                // FindObjectOfType pass over it until it is shown.
                if (field.FieldType == typeof(GameObject))
                {
                    GameObject page = new GameObject(field.Name);
                    page.SetActive(false);
                    placeholder = page;
                }
                else if (field.FieldType.IsSubclassOf(typeof(Component)))
                {
                    // Each component gets its own object named after the field, so its printed
                    // lines, such as [text], carry the field's name.
                    placeholder = new GameObject(field.Name).AddComponent(field.FieldType);
                }
                else
                {
                    placeholder = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                    placeholder.name = field.Name;
                }
                field.SetValue(script, placeholder);
            }
        }
        Console.SetOut(screen);

        //Inspector Values
        DiceController diceController = (DiceController)scripts["DiceController"];
        diceController.Cube.tag = "Cube";
        diceController.adsShowingRate = 2;
        diceController.afterSomeWinningAdsShowingRate = 3;

        HomeSceneScript homeSceneScript = (HomeSceneScript)scripts["HomeSceneScript"];
        homeSceneScript.DiceRollAppPackageId = "com.example.hilodice";
        homeSceneScript.HiLoDicePrivacyPolicyLink = "https://example.com/hilodice/privacy-policy";
        homeSceneScript.IncentivizeRating = true;
        homeSceneScript.showRatingsPage = 1;
        homeSceneScript.Show_Incentivize_Rating_Page_When_User_Have_More_Than_That_Coins = 0;
        homeSceneScript.latestVersion = "1.0";
        Application.version = homeSceneScript.latestVersion;

        ClickyGameScript clickyGameScript = (ClickyGameScript)scripts["ClickyGameScript"];
        clickyGameScript.showQuickClickyGameAds = true;
        clickyGameScript.ShowQuickClickyGameAdsByUserCoinValue = 100;

        VideoOffers1Script videoOffers1Script = (VideoOffers1Script)scripts["VideoOffers1Script"];
        videoOffers1Script.videoOffers1Coins = 10;
        videoOffers1Script.videoOffers1WaitSeconds = 5;
        VideoOffers2Script videoOffers2Script = (VideoOffers2Script)scripts["VideoOffers2Script"];
        videoOffers2Script.videoOffers2Coins = 20;
        videoOffers2Script.videoOffers2WaitSeconds = 10;

        ((BonusPageScript)scripts["BonusPageScript"]).showBonusPageAfterRounds = 3;

        //Left By The Sign In Screen
        PlayerPrefs.SetString("SavePlayfabId", "7A3F19C2D84E5B60");
    }

    //Does One Typed Command; False When It Is Not Understood
    public static bool Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        float seconds = 0;
        // A duration needs two words and a non-negative number in invariant culture: "wait 0.5"
        // works, "wait 0,5" does not; wait and away share it.
        bool timed = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
        if (words.Length == 2 && words[0] == "land" && int.TryParse(words[1], out int side) && side >= 1 && side <= 6)
        {
            Land(side);
        }
        else if (words[0] == "wait" && timed)
        {
            // Run rounds seconds / 0.02 half to even: "wait 1" runs 50 frames, and "wait 0.01"
            // runs none.
            Engine.Run(seconds);
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key))
        {
            Engine.PressKey(key);
            // The key is copied into Engine.keyDown when the next frame starts and cleared when it
            // ends, so one frame is enough and GetKeyDown sees it once.
            Engine.Run(Engine.FrameTime);
        }
        else if (words[0] == "away" && timed)
        {
            Away(seconds);
        }
        else
        {
            return PressButton(words);
        }
        return true;
    }

    //Script.Method: Presses The Button That Calls That Method
    static bool PressButton(string[] words)
    {
        string[] names = words.Length == 1 ? words[0].Split('.') : new string[0];
        if (names.Length != 2 || !scripts.TryGetValue(names[0], out MonoBehaviour script))
        {
            return false;
        }
        // Only public parameterless methods declared on the script's own type qualify: inherited
        // ones such as StartCoroutine and private ones such as Start cannot be pressed.
        MethodInfo method = script.GetType().GetMethod(names[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        if (method == null)
        {
            return false;
        }
        try
        {
            method.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
        }
        return true;
    }

    //The Thrown Cube Lands With Its Side Tagged DiceSideN Down
    static void Land(int side)
    {
        GameObject diceObject = scripts["DiceController"].gameObject;
        // Collision comes first, then the trigger with a temporary collider whose tag, read
        // through its object, is DiceSideN: "land 3" gives DiceSide3.
        diceObject.SendMessage("OnCollisionEnter", new Collision());

        GameObject diceSide = new GameObject("DiceSide" + side) { tag = "DiceSide" + side };
        diceObject.SendMessage("OnTriggerEnter", diceSide.AddComponent<Collider>());
        UnityEngine.Object.Destroy(diceSide);
    }

    //The App Goes To The Background For Some Real Seconds
    static void Away(float seconds)
    {
        // Each script has its own object, so each script is sent OnApplicationPause exactly once.
        foreach (MonoBehaviour script in scripts.Values)
        {
            script.gameObject.SendMessage("OnApplicationPause", true);
        }
        // The thread only sleeps: no frame runs, so Update and coroutine waits stand still, and
        // only wall-clock reads such as DateTime.UtcNow see the gap.
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
        foreach (MonoBehaviour script in scripts.Values)
        {
            script.gameObject.SendMessage("OnApplicationFocus", true);
        }
    }
}
