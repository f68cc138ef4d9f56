/*
 * xUnit tests that drive the game only through Program.Step lines, as the console start does, and
 * then read objects, components and the status text. NewGame loads Juego, and a load clears every
 * object, so each test starts from a freshly built scene. The scene list, the engine clock and the
 * input axes are static and shared, and xUnit runs the tests of one class one after another.
 * Expected positions and times follow from 0.02 s frames and from a velocity set in one frame
 * moving the body only from the next.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each job through the scene that the start builds, its frames and its input lines.
public class GameTests
{
    static GameObject NewGame()
    {
        // Runs no frames but sets all four axes to 0, so input held by the last test is released.
        Program.Step("0 0 0 0 0");
        Program.Step("load Juego");
        return GameObject.Find("Jugador");
    }

    // Grabs the item with the hand, which stands one below the player, and brings it to (x, y).
    static void Carry(GameObject item, float x, float y)
    {
        var player = GameObject.Find("Jugador").transform;
        // One unit above the item puts the hand, a child one unit below the player, on it.
        player.position = item.transform.position + new Vector3(0, 1, 0);
        // Fire1 is held for one frame and released for one, then the player moves so that the hand
        // lands on (x, y) for one more frame.
        Program.Step("0 0 1 0 1");
        Program.Step("0 0 0 0 1");
        player.position = new Vector3(x, y + 1, 0);
        Program.Step("0 0 0 0 1");
    }

    static void Near(float x, float y, Vector3 v)
    {
        // Each coordinate must match to two decimals.
        Assert.Equal(x, v.x, 2);
        Assert.Equal(y, v.y, 2);
    }

    static Sprite Icon(int child) => GameObject.Find("Pedido").transform.GetChild(child).GetComponent<SpriteRenderer>().sprite;
    /// <summary>
    /// Single throws unless exactly one active piece shows the wanted icon.
    /// </summary>
    static GameObject Wanted() => GameObject.FindGameObjectsWithTag("Furniture").Single(f => f.GetComponent<SpriteRenderer>().sprite == Icon(1));
    static float TimeBar() => GameObject.Find("Tiempo").transform.localScale.x;

    [Fact]
    public void WalkMovesThePlayerAndPutsTheHandAheadOfTheMotion()
    {
        var player = NewGame();
        var walk = player.GetComponent<Walk>();
        var hand = player.transform.GetChild(0);
        Program.Step("1 0 0 0 11"); // velocity set in a frame moves the body from the next one
        // Ten moving frames at speed 5: 10 × 5 × 0.02 = 1.
        Near(1, 0, player.transform.position);
        Near(2.5f, -1, hand.position);
        Program.Step("0 -1 0 1 1");
        // Fire2 held with down input gives the DashSpeed of 10 set in Ready.
        Assert.Equal(-10, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(walk.down && !walk.right);
        Program.Step("-0.5 1 0 0 1");
        Assert.True(walk.up && !walk.left);
        Near(-0.67f, 0.34f, hand.position - player.transform.position);
        // AngleAxis stores half the angle, so 2·atan2(z, w) recovers it, and + 360 then % 360 maps
        // it to 0..360; atan2(1, -0.5) is 116.57°, the direction of the held input.
        Assert.Equal(116.57, (2 * Math.Atan2(hand.rotation.z, hand.rotation.w) * 180 / Math.PI + 360) % 360, 1);
    }

    [Fact]
    public void IdleKeepsTheFacingAndStopsTheWalk()
    {
        var animator = NewGame().GetComponent<Animator>();
        Program.Step("-1 0 0 0 1");
        Assert.True(animator.GetBool("Left") && animator.GetBool("MoveLeft"));
        Program.Step("0 0 0 0 1");
        Assert.True(animator.GetBool("Left"));
        Assert.False(animator.GetBool("MoveLeft"));
    }

    [Fact]
    public void CameraFollowsRightOfTheLineAndHoldsOneViewLeftOfIt()
    {
        NewGame();
        var camera = GameObject.Find("Camara").transform;
        // The first frame of each line still moves with the velocity left by the line before.
        Program.Step("1 0 0 0 101");
        Program.Step("0 0 0 0 100");
        Near(17.9f, 0, camera.position);
        Program.Step("-1 0 0 0 40");
        Program.Step("0 0 0 0 100");
        Near(0.43f, 0, camera.position);
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void FireGrabsCarriesAndDropsOnTheNextPress()
    {
        var player = NewGame();
        var grab = GameObject.Find("Mano").GetComponent<Grab>();
        // silla is the first piece, built at x = 20.
        var chair = GameObject.Find("silla");
        Program.Step("0 1 0 0 5");
        Program.Step("1 0 0 0 186");
        Program.Step("0 0 1 0 6");
        Assert.Same(chair, grab.getGrabbed());
        Program.Step("-1 0 0 0 11");
        Near(19, 0, chair.transform.position);
        Program.Step("0 0 1 0 1");
        Program.Step("-1 0 0 0 10");
        Assert.Null(grab.getGrabbed());
        Near(18.9f, 0, chair.transform.position);
    }

    [Fact]
    public void RequestShowsTheWantedPieceAndItsIngredientUntilThePoolIsEmpty()
    {
        NewGame();
        for (int i = 0; i < 9; i++)
        {
            var wanted = Icon(1);
            Assert.NotNull(Icon(0));
            Carry(Wanted(), -5, 0);
            Assert.NotNull(Icon(1));
            Assert.NotEqual(wanted, Icon(1));
        }
        Assert.Null(Icon(0));
        // The last piece empties the pool: nothing is wanted, and the clock still costs a life.
        Carry(Wanted(), -5, 0);
        Assert.Null(Icon(1));
        // 3001 frames are 60.02 s, just past the 60 s a full time bar shows.
        Assert.Contains("lives 2/3", Program.Step("0 0 0 0 3001"));
    }

    [Fact]
    public void DeliveringTheWantedPieceReleasesItsIngredient()
    {
        NewGame();
        Program.Step("0 0 0 0 100");
        var wanted = Wanted();
        var other = GameObject.FindGameObjectsWithTag("Furniture").First(f => f != wanted);
        Carry(other, -5, 0);
        Assert.NotNull(GameObject.Find(other.name));
        // About 2 s have passed in 0.02 s frames, so a bar counting 60 s down sits near 1 - 2/60 ≈
        // 0.967.
        Assert.True(TimeBar() < 0.97f);
        Program.Step("0 0 1 0 1");
        Program.Step("0 0 0 0 1");
        var ingredient = Icon(0).name;
        Carry(wanted, -5, 0);
        Assert.Null(GameObject.Find(wanted.name));
        Assert.True(TimeBar() > 0.99f);
        Near(5.86f, -0.25f, GameObject.Find(ingredient).transform.position);
    }

    [Fact]
    public void OvenBakesThreeOfOneMemberAndTheThirdMemberEndsTheGame()
    {
        NewGame();
        var ingredients = GameObject.Find("Pedido").GetComponent<Ask>().ingList.ToList();
        var oven = GameObject.Find("estufa_apagada");
        var player = GameObject.Find("Jugador").transform;
        // Index 3 belongs to the second member and comes while the first member's ingredient is
        // baking, so it is refused once and delivered again later.
        foreach (var i in new[] { 0, 3, 1, 2, 3, 4, 5, 6, 7, 8 })
        {
            ingredients[i].SetActive(true);
            // Moved to (0, -6), away from the other ingredients, which are built at the origin.
            ingredients[i].transform.position = new Vector3(0, -6, 0);
            Carry(ingredients[i], 8, -3);
            if (i == 0)
                Assert.Equal("estufa_encendida", oven.GetComponent<SpriteRenderer>().sprite.name);
            if (ingredients[i].activeInHierarchy)
            {
                // Another member's ingredient is refused and stays in the hand: dropped away from the oven.
                Assert.Equal(1, oven.GetComponent<Bake>().count);
                player.position = new Vector3(0, -5, 0);
                Program.Step("0 0 1 0 1");
                Program.Step("0 0 0 0 1");
            }
            if (i == 2)
            {
                Assert.NotNull(GameObject.Find("Papa"));
                Assert.Null(GameObject.Find("Mama"));
                Assert.Equal("estufa_apagada", oven.GetComponent<SpriteRenderer>().sprite.name);
            }
        }
        Assert.Equal("Creditos", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClockCostsALifeShowsTheSignAndTheLastLifeEndsTheGame()
    {
        NewGame();
        var lives = GameObject.Find("Camara").transform;
        // 1500 frames are 30 s, half of the 60 s bar.
        Program.Step("0 0 0 0 1500");
        Assert.Equal(0.5f, TimeBar(), 2);
        // 3002 frames in all are 60.04 s, so the first life shows the death sprite.
        Program.Step("0 0 0 0 1502");
        Assert.Equal(new[] { "muerte", "vida", "vida" }, Enumerable.Range(0, 3).Select(i => lives.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
        Assert.NotNull(GameObject.Find("Cartel"));
        // 260 frames are 5.2 s.
        Program.Step("0 0 0 0 260");
        Assert.Null(GameObject.Find("Cartel"));
        // 6010 more frames pass two more 60 s periods and take the last two lives.
        Program.Step("0 0 0 0 6010");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuButtonLoadsTheNamedScene()
    {
        NewGame();
        // Menu rebuilds only the button and has no player, so the status is the scene line alone.
        Assert.Equal("scene changed to Menu", Program.Step("load Menu"));
        Assert.Null(GameObject.Find("Jugador"));
    }

    [Fact]
    public void StartRunsALineAndPrintsTheStatus()
    {
        NewGame();
        // A non-number rejects the line, so no frames run and the time bar stays full.
        Assert.StartsWith("Type", Program.Step("1 0 x 0 5"));
        Assert.Equal(1, TimeBar(), 3);
        // Five frames right, four of them moving: 4 × 5 × 0.02 = 0.4.
        Assert.Contains("player (0.40, 0.00, 0.00) [Right MoveRight]", Program.Step("1 0 0 0 5"));
    }
}
