// The start: plays the Unity engine's part. It builds the scene, sends Awake and Start, then turns
// each typed line into a button press, an animation event, an inspector edit, a frame or a contact.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    /// <summary>
    /// Set once in Main and shared by run, convert and show; every object name in a command is
    /// resolved against it.
    /// </summary>
    private static GameScene scene;

    public static void Main() {
        scene = GameScene.build();
        Console.WriteLine("Scene ready. Commands: <target> <member> [values...], frame <seconds>, touch <object> <object>, show");
        while (true) {
            // The prompt is written only for an interactive console, so piped input yields only
            // command results; end of input ends the loop.
            if (!Console.IsInputRedirected) Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null) break;
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try {
                Console.WriteLine(run(words));
            } catch (Exception e) {
                // Invoke wraps anything thrown inside the called member in
                // TargetInvocationException, so the inner exception is printed. An error ends only
                // the current command, not the loop.
                Exception error = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("error: " + error.GetType().Name + ": " + error.Message);
            }
        }
    }

    private static string run(string[] words) {
        switch (words[0]) {
        case "frame":
            // Sets the frame time before one Update pass. For example, "frame 0.5" gives every
            // active Update a deltaTime of 0.5, parsed with a dot in any local culture.
            Time.deltaTime = float.Parse(words[1], CultureInfo.InvariantCulture);
            scene.send("Update");
            return "ok";
        case "touch":
            // In "touch Enemy PlayerBody", Enemy receives OnTriggerEnter2D with PlayerBody's
            // collider. Only the second name must have a Collider2D.
            Collider2D coll = scene.find(words[2]).GetComponent<Collider2D>();
            if (coll == null) throw new ArgumentException(words[2] + " has no Collider2D");
            scene.find(words[1]).SendMessage("OnTriggerEnter2D", coll);
            return "ok";
        case "show":
            return show();
        }
        if (words.Length < 2) throw new ArgumentException("usage: <target> <member> [values...]");

        //Цель: компонент сцены, статический класс или объект по имени (или его компонент с этим членом)
        object target = null;
        // A type name takes precedence over an object name. GameLogic resolves to the component,
        // while All_Variables is not a component, so target stays null and only static members are
        // searched.
        Type type = typeof(GameLogic).Assembly.GetTypes().FirstOrDefault(t => t.Name == words[0]);
        if (type == null) {
            GameObject obj = scene.find(words[0]);
            target = obj;
            // For an object name, a member of GameObject itself, such as SetActive, targets the
            // object. Otherwise the first component with that member is used; if none has it, the
            // object stays the target and the lookup below fails.
            if (typeof(GameObject).GetMember(words[1]).Length == 0) {
                target = (object)obj.GetComponents().FirstOrDefault(c => c.GetType().GetMember(words[1]).Length > 0) ?? obj;
            }
            type = target.GetType();
        } else if (typeof(Component).IsAssignableFrom(type)) {
            // Takes the first object in creation order that has the component, active or not.
            target = scene.objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
            if (target == null) throw new ArgumentException("no " + words[0] + " in the scene");
        }

        BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        string[] values = words.Skip(2).ToArray();
        MethodInfo[] methods = type.GetMethods(flags).Where(m => m.Name == words[1]).ToArray();
        if (methods.Length > 0) {
            // An overload with exactly one value per parameter wins. Otherwise, an overload with
            // fewer parameters than values and a string last takes the extra words joined by
            // spaces, so "PlayerController OnPlayerDeath Eaten by a hole" passes "Eaten by a
            // hole".
            MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == values.Length)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length > 0 && m.GetParameters().Last().ParameterType == typeof(string) && m.GetParameters().Length < values.Length);
            if (method == null) throw new ArgumentException(words[1] + " takes other values");
            ParameterInfo[] pars = method.GetParameters();
            object[] args = new object[pars.Length];
            for (int i = 0; i < pars.Length; i++) {
                // Each parameter but the last takes one word; the last takes every word that
                // remains.
                args[i] = convert(pars[i].ParameterType, i == pars.Length - 1 ? values.Skip(i).ToArray() : new[] { values[i] });
            }
            object result = method.Invoke(target, args);
            return method.ReturnType == typeof(void) ? "ok" : format(result);
        }

        //Поле или свойство: без значений - прочитать, иначе задать
        FieldInfo field = type.GetField(words[1], flags);
        PropertyInfo prop = type.GetProperty(words[1], flags);
        if (field == null && prop == null) throw new ArgumentException("no member " + words[1] + " on " + type.Name);
        if (values.Length > 0) {
            // A field wins over a property of the same name. All remaining words are converted,
            // then the value is read back, so "All_Variables timeToRecover 5" prints 5.
            object value = convert(field != null ? field.FieldType : prop.PropertyType, values);
            if (field != null) field.SetValue(target, value); else prop.SetValue(target, value);
        }
        return format(field != null ? field.GetValue(target) : prop.GetValue(target));
    }

    private static object convert(Type type, string[] values) {
        // Needs at least three numbers; any more are ignored.
        if (type == typeof(Vector3)) {
            float[] f = values.Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(f[0], f[1], f[2]);
        }
        // Names match without regard to case, so "GameLogic GameMode scavenger" sets Scavenger.
        if (type.IsEnum) return Enum.Parse(type, values[0], true);
        if (type == typeof(GameObject)) return scene.find(values[0]);
        if (typeof(Component).IsAssignableFrom(type)) {
            return scene.find(values[0]).GetComponent(type) ?? throw new ArgumentException(values[0] + " has no " + type.Name);
        }
        // Joins all the words with spaces before converting, so strings may contain spaces;
        // numbers use the invariant culture's dot.
        return Convert.ChangeType(string.Join(" ", values), type, CultureInfo.InvariantCulture);
    }

    private static string format(object value) {
        // Collections are flattened recursively, a two-dimensional array row by row; with no saved
        // data, PlayerController pBoughtBodyType prints True False False. Strings are kept whole.
        if (value is IEnumerable list && !(value is string)) return string.Join(" ", list.Cast<object>().Select(format));
        if (value is GameObject obj) return obj.name;
        if (value is Sprite sprite) return sprite.name;
        // A component prints as its object's name, so a renderer list prints names such as
        // PlayerSubstr1.
        if (value is Component comp) return comp.gameObject.name;
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    //Экран текстом: каждый активный объект и то, что он показывает
    private static string show() {
        List<string> lines = new List<string>();
        foreach (GameObject obj in scene.objects) {
            if (!obj.activeInHierarchy) continue;
            string line = obj.name;
            foreach (Component comp in obj.GetComponents()) {
                if (comp is Text text) line += " text \"" + text.text.Replace("\n", "\\n") + "\"" + colour(text.color);
                if (comp is Image img) line += " image " + (img.sprite == null ? "none" : img.sprite.name) + colour(img.color) + (img.fillAmount < 1 ? " fill " + format(img.fillAmount) : "");
                if (comp is Button but) line += " interactable " + but.interactable;
                if (comp is SpriteRenderer rend) line += " sprite " + (rend.sprite == null ? "none" : rend.sprite.name);
                if (comp is RectTransform rect) line += " offsetMin " + rect.offsetMin + " offsetMax " + rect.offsetMax + " size " + rect.sizeDelta;
            }
            if (obj.GetComponent<SpriteRenderer>() != null || obj.GetComponent<Collider2D>() != null) {
                line += " at " + obj.transform.position + " scale " + obj.transform.localScale + (obj.transform.parent == null ? "" : " in " + obj.transform.parent.gameObject.name);
            }
            lines.Add(line);
        }
        return string.Join("\n", lines);
    }

    private static string colour(Color c) {
        // Only exact opaque white is left out; any other colour, however close, is printed.
        return (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) ? "" : " colour " + c;
    }
}
