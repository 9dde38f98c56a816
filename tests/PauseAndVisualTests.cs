/*
 * Checks the pause overlay and the one-second delays when leaving the match through it. Also
 * checks the 3D visuals that spells spawn. A still visual fades in, is released, dissolves and is
 * destroyed. A flying visual has its speed and heading measured. In the Test scene, the Space key
 * spawns a visual.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseAndVisualTests : TableTest
{
    /// <summary>
    /// Last returns the newest matching visual when several exist, and throws if there is none.
    /// </summary>
    static ObjectSpell Visual(string name) => Engine.Objects.Select(o => o.GetComponent<ObjectSpell>()).Last(s => s != null && s.name == name);

    [Fact]
    public void EscapeShowsAndHidesThePauseOverlayAndBackHidesIt()
    {
        StartGame();
        var pause = Get<Pause>();
        Run("key Escape");
        // Escape toggles the overlay, and the Back handler hides it too.
        Assert.True(pause.MenuPause.activeSelf);
        Run("key Escape");
        Assert.False(pause.MenuPause.activeSelf);
        Run("key Escape", "Pause Back");
        Assert.False(pause.MenuPause.activeSelf);
    }

    [Fact]
    public void BackToTheMenuGrowsTheIconThenLoadsTheMainMenu()
    {
        StartGame();
        // The 3 s wait lets the scene's opening finish before the pause menu is used.
        Run("wait 3", "key Escape", "Pause BackMenuTrigger", "wait 0.9");
        Assert.True(Get<Pause>().ChargementIcone.localScale.x > 29);
        Run("wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitFromThePauseQuitsASecondLater()
    {
        StartGame();
        Run("key Escape", "Pause QuitGameTrigger", "wait 0.9");
        // Nothing has quit at 0.9 s; the quit comes at 1.0 s.
        Assert.False(Engine.QuitRequested);
        Run("wait 0.1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AStillSpellFadesInIsLetGoThenDissolvesAndGoes()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        EndTurn();
        var tnt = Give(1, "Tnt");
        Gigots(1, 5);
        Click(tnt, "SelectCard");
        Click(golem.gameObject, "SelectCard");
        var visual = Visual("ObjectSpell(Clone)");
        // The TNT visual appears at y 5.
        Assert.Equal(5, visual.transform.position.y, 0.01f);
        Run("wait 0.2");
        // Within 0.2 s the material value read here falls below 0.5, while the rigidbody stays
        // frozen.
        Assert.True(visual.theMat.GetFloat("Vector1_c0568d88b4974566ae6c06b9ccfdb78f") < 0.5f);
        Assert.Equal(RigidbodyConstraints.FreezeAll, visual.rg.constraints);
        Run("wait 0.5");
        // At 0.7 s the constraints are released, so the visual can fall.
        Assert.Equal(RigidbodyConstraints.None, visual.rg.constraints);
        Run("wait 1.2");
        // Its use particles are playing at 1.9 s; the object still exists at 3.7 s and is
        // destroyed by 4.0 s.
        Assert.True(visual.PartUse.isPlaying);
        Run("wait 1.8");
        Assert.True(visual);
        Run("wait 0.3");
        Assert.False(visual);
    }

    [Fact]
    public void AFlyingSpellFliesTowardItsTargetAtItsSpeed()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        EndTurn();
        var arrow = Give(1, "Arrow");
        Gigots(1, 5);
        Click(arrow, "SelectCard");
        Click(golem.gameObject, "SelectCard");
        var visual = Visual("ObjectSpellFlying(Clone)");
        Vector3 start = visual.transform.position;
        Vector3 toward = golem.transform.position - start;
        // Speed equals the distance from player one's indicator to the target.
        Assert.Equal(Vector3.Distance(Board(1).IndicationPlayer.transform.position, golem.transform.position), visual.Speed, 3);
        Run("wait 0.6");
        Assert.True(visual.PartTravel.isPlaying);
        Vector3 from = visual.transform.position;
        Run("wait 0.2");
        Vector3 step = visual.transform.position - from;
        // A 0.2 s step covers Speed * 0.2, so Speed is in units per second and the flight takes
        // about one second.
        Assert.Equal(visual.Speed * 0.2f, step.magnitude, 1);
        // A cosine above 0.99 between the step and the start-to-target direction means it flies
        // straight at the golem.
        Assert.True((step.x * toward.x + step.y * toward.y + step.z * toward.z) / (step.magnitude * toward.magnitude) > 0.99f);
    }

    [Fact]
    public void SpaceInTheTestSceneSpawnsTheSpellAtHeightFourFacingTheTarget()
    {
        Start("Test");
        var test = Get<Test>();
        Run("key Space");
        var visual = Visual("ObjectSpellFlying(Clone)").transform;
        // The positions are compared as strings, so only the printed precision must match.
        Assert.Equal(new Vector3(test.PositionSpawn.position.x, 4, test.PositionSpawn.position.z).ToString(), visual.position.ToString());
        Vector3 toward = test.Target.position - visual.position;
        Vector3 f = visual.forward;
        // forward has unit length, so dividing by the distance gives the cosine.
        Assert.True((f.x * toward.x + f.y * toward.y + f.z * toward.z) / toward.magnitude > 0.99f);
        // A second spell fades in on its own material while the first stays faded in.
        Run("wait 0.4", "key Space", "wait 0.02");
        Assert.True(visual.GetComponent<ObjectSpell>().theMat.GetFloat("Vector1_c0568d88b4974566ae6c06b9ccfdb78f") < 0.5f);
        Assert.True(Visual("ObjectSpellFlying(Clone)").theMat.GetFloat("Vector1_c0568d88b4974566ae6c06b9ccfdb78f") > 0.5f);
    }
}
