/*
 * Base for engine tests: each instance starts from wiped PlayerPrefs and a newly built scene,
 * while console output is captured in log; helpers find scene objects by name to read their
 * components, fake a trigger contact, or run one frame by setting the time step and sending
 * Update.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Свежие PlayerPrefs и сцена для каждого теста, лог собирается
public abstract class SceneTest {

    protected GameScene scene;
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest() {
        PlayerPrefs.DeleteAll();
        // Redirected before the scene is built, so output printed during the build also lands in
        // log.
        Console.SetOut(log);
        scene = GameScene.build();
    }

    protected PlayerController player { get { return GameLogic.LinkOnObj.plController; } }
    protected GameInterfaceController hud { get { return GameLogic.LinkOnObj.gameInterface; } }
    protected ShopController shop { get { return scene.find("Shop").GetComponent<ShopController>(); } }

    protected T get<T>(string name) { return scene.find(name).GetComponent<T>(); }
    protected string text(string name) { return get<Text>(name).text; }
    protected string sprite(string name) { return (get<Image>(name)?.sprite ?? get<SpriteRenderer>(name).sprite).name; }
    protected bool active(string name) { return scene.find(name).activeSelf; }
    protected Vector3 position(string name) { return scene.find(name).transform.position; }

    protected void touch(string name, string other) {
        // Delivers other's collider to name, as if other had entered name's trigger.
        scene.find(name).SendMessage("OnTriggerEnter2D", get<Collider2D>(other));
    }

    protected void frame(float seconds) {
        // Every Update handler reached by the send below reads this value as the time passed.
        Time.deltaTime = seconds;
        scene.send("Update");
    }
}
