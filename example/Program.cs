// The start: builds the game scene "Juego" in code, as its scene file would hold it, and plays the
// host's part on the Unity stand-in (stubs/): frames, input read from standard input, and a status
// line of what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Ready hands ingredient i to member i / 3, so the first three ingredients go to the first
    /// name, the next three to the second and the last three to the third; Status counts a member
    /// as back once GameObject.Find sees it active.
    /// </summary>
    static readonly string[] Family = { "Papa", "Mama", "Abuela" };

    public static void Main()
    {
        // No button exists yet, so Ready builds one in the scene active before any load; the click
        // then loads Juego, which is built after the first of the two frames.
        Console.WriteLine(Step("load Juego"));
        // Reads until standard input ends and prints one status or usage line for each line read.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Step(line));
    }

    // "H V FIRE1 FIRE2 N" holds the axes for N frames of 0.02 s; "load NAME" clicks the menu button.
    public static string Step(string line)
    {
        // Kept so Status can tell whether this line changed the scene.
        string before = SceneManager.GetActiveScene().name;
        // Runs before the input is handled, so the button a load line clicks exists even in a
        // scene that was just cleared.
        Ready();
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var values = new float[5];
        if (parts.Length == 2 && parts[0] == "load")
        {
            GameObject.Find("Boton").GetComponent<cambio>().load(parts[1]);
            Frames(2); // the click's frame, then the first frame of the scene it loads
        }
        else if (parts.Length == 5 && parts.Select((p, i) => float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])).All(ok => ok))
        {
            // TryParse writes each number into values by position, and All stops at the first
            // failure, so a bad field rejects the line before any axis changes.
            Input.SetAxis("Horizontal", values[0]);
            Input.SetAxis("Vertical", values[1]);
            Input.SetAxis("Fire1", values[2]);
            Input.SetAxis("Fire2", values[3]);
            // The count is truncated toward zero: "2.9" runs 2 frames, and a count below 1 runs
            // none but still sets the axes and prints a status.
            Frames((int)values[4]);
        }
        else
            return "Type 'H V FIRE1 FIRE2 N' (the axes held for N frames of 0.02 s) or 'load NAME' (a menu button's click).";
        // Compares the scene now with the name read before any frame ran.
        return Status(before);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each frame is 0.02 s, so 50 frames make one second of game time.
            Engine.Frame(0.02f);
            // A load takes effect at the end of a frame and removes every object; rebuilding here
            // gives the new scene its objects before the next frame, whose first pass runs their
            // Start.
            Ready();
        }
    }

    // A scene load leaves no object: build the scene now active. Every scene holds the menu button;
    // scenes are not written, so only "Juego" holds more.
    static void Ready()
    {
        // A load removes every object, so a missing button means the active scene is not built
        // yet; a present button stops a second build.
        if (GameObject.Find("Boton") != null)
            return;
        new GameObject("Boton").AddComponent<cambio>();
        if (SceneManager.GetActiveScene().name != "Juego")
            return;

        var player = Place("Jugador", 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<Animator>();
        var walk = player.AddComponent<Walk>();
        walk.NormalSpeed = 5;
        // The tests see a plain walk as a velocity of 5 and Fire2 as a velocity of 10.
        walk.DashSpeed = 10;
        player.AddComponent<Estados>();
        var hand = Place("Mano", 0, -1, player);
        hand.AddComponent<Collider2D>().isTrigger = true;
        var grab = hand.AddComponent<Grab>();

        // The camera sits at z = -10, behind the scene's objects at z = 0.
        var camera = Place("Camara", 0.43f, 0, null, -10);
        camera.AddComponent<Camera>().player = player;

        var furniture = "silla mesa sofa cama lampara armario estante sillon reloj espejo".Split(' ');
        for (int i = 0; i < furniture.Length; i++)
            Piece(furniture[i], "Furniture", 20 + 4 * i);
        var family = Family.Select(n => new GameObject(n)).ToArray();
        // Inactive members are invisible to GameObject.Find, so the status lists none as back at
        // the start.
        foreach (var member in family)
            member.SetActive(false);
        var ingredients = "chile pimienta jengibre azucar miel chocolate cafe cacao toronja".Split(' ')
            .Select(n => Piece(n, "Ingredient", 0)).ToList();
        for (int i = 0; i < ingredients.Count; i++)
            ingredients[i].AddComponent<Ingredient>().Familiar = family[i / 3];

        var monster = Place("Monstruo", -5, 0);
        var mouth = monster.AddComponent<Collider2D>();
        mouth.isTrigger = true;
        mouth.radius = 1;
        var eat = monster.AddComponent<Eat>();

        var order = Place("Pedido", -5, 3);
        // Child order matters: index 0 is the ingredient icon and index 1 the furniture icon, and
        // Status and the tests read them by index.
        Place("IconoIngrediente", -5, 3, order).AddComponent<SpriteRenderer>();
        Place("IconoMueble", -5, 3, order).AddComponent<SpriteRenderer>();
        var ask = order.AddComponent<Ask>();
        eat.pregunta = ask;
        ask.Grabbing = grab;
        ask.ingList = ingredients;

        var oven = Place("estufa_apagada", 8, -3);
        var bake = oven.AddComponent<Bake>();
        bake.TurnedOff = new Sprite { name = "estufa_apagada" };
        bake.TurnedOn = new Sprite { name = "estufa_encendida" };
        bake.grab = grab;
        oven.AddComponent<SpriteRenderer>().sprite = bake.TurnedOff;
        // A radius of 1 is twice the default, so an item touches the oven within 1.5 units.
        oven.AddComponent<Collider2D>().radius = 1;

        var manage = new GameObject("Manager").AddComponent<Manage>();
        manage.TotalLifes = 3;
        manage.Life = new Sprite { name = "vida" };
        manage.Death = new Sprite { name = "muerte" };
        // The prefab is itself an object in the scene, since every GameObject made here joins the
        // scene list.
        manage.lifePrefab = new GameObject("Vida");
        manage.lifePrefab.AddComponent<SpriteRenderer>();
        manage.Camera = camera;
        manage.sign = new GameObject("Cartel");
        manage.timeline = new GameObject("Tiempo");
        manage.player = player;
        manage.ask = ask;
        ask.Manager = manage;
    }

    static GameObject Place(string name, float x, float y, GameObject parent = null, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        // Position is set before the parent, and the parent setter keeps the world position, so x,
        // y and z are world coordinates for children too.
        o.transform.parent = parent?.transform;
        return o;
    }

    static GameObject Piece(string name, string tag, float x)
    {
        var o = Place(name, x, 0);
        o.tag = tag;
        // Each piece gets its own Sprite, so Status and the tests find the wanted piece by
        // comparing sprite references, not names.
        o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        o.AddComponent<Collider2D>();
        return o;
    }

    static string Status(string before)
    {
        string scene = SceneManager.GetActiveScene().name;
        string line = scene == before ? "scene " + scene : "scene changed to " + scene;
        var player = GameObject.Find("Jugador");
        // Only Juego has a player; any other scene reports the scene line alone.
        if (player == null)
            return line;
        var flags = new[] { "Up", "Down", "Left", "Right", "MoveUp", "MoveDown", "MoveLeft", "MoveRight", "Hands" }
            .Where(player.GetComponent<Animator>().GetBool);
        var held = GameObject.Find("Mano").GetComponent<Grab>().getGrabbed();
        var order = GameObject.Find("Pedido").transform;
        var wanted = order.GetChild(1).GetComponent<SpriteRenderer>().sprite;
        // Null when no active piece shows the wanted sprite, and its position then prints empty.
        var piece = GameObject.FindGameObjectsWithTag("Furniture").FirstOrDefault(f => f.GetComponent<SpriteRenderer>().sprite == wanted);
        var bake = GameObject.Find("estufa_apagada").GetComponent<Bake>();
        var manage = GameObject.Find("Manager").GetComponent<Manage>();
        var camera = GameObject.Find("Camara").transform;
        // Counts camera children whose sprite is the very Life object, so a child switched to
        // Death no longer counts.
        int lives = Enumerable.Range(0, camera.childCount).Count(i => camera.GetChild(i).GetComponent<SpriteRenderer>().sprite == manage.Life);
        return line + $" | player {player.transform.position} [{string.Join(" ", flags)}] holding {held?.name ?? "nothing"}"
            + $" | wants {wanted?.name} at {piece?.transform.position} | ingredient {order.GetChild(0).GetComponent<SpriteRenderer>().sprite?.name ?? "none"}"
            + $" | oven {bake.GetComponent<SpriteRenderer>().sprite.name} count {bake.count}"
            + $" | family back [{string.Join(" ", Family.Where(n => GameObject.Find(n) != null))}]"
            + FormattableString.Invariant($" | lives {lives}/{manage.TotalLifes} | {GameObject.Find("Tiempo").transform.localScale.x * 60:F1} s left")
            + $" | sign {(GameObject.Find("Cartel") != null ? "shown" : "hidden")} | camera {camera.position}";
    }
}
