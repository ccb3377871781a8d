/*
 * Tests run the flight scene through text commands given to a Host, and xUnit builds a new
 * FlightTests, and so a new Host and scene, for each test. Do sends each line in turn and fails on
 * the first reply containing "can't", so a refused command stops the test instead of being
 * ignored. Place sets the insect's position directly and then runs two frames with it there before
 * anything is checked; the other helpers only read the controller's state.
 */
using UnityEngine;
using Xunit;

/// <summary>The flight scene as the example builds it, driven by its commands.</summary>
public class FlightTests
{
    readonly Host host = new Host();
    MosquitoController m => host.mosquito;
    /// <summary>
    /// Divides the body's velocity by the fixed step, giving the value the tests compare with
    /// Max_Speed and acceleration.
    /// </summary>
    float speed => m.MosquitoModal.velocity.magnitude / Time.fixedDeltaTime;
    bool shown(GameObject obj) => obj.activeInHierarchy;
    bool anim(string name) => m.mosquitoState.anim.GetBool(name);

    public FlightTests() => Do("scene flight", "frames 2");

    void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.DoesNotContain("can't", host.Do(line));
    }

    /// <summary>Lower part on the top of Bob's skin.</summary>
    void LandOnSkin() => Place(new Vector3(0, 2.16f, 2.1f));

    /// <summary>Front part in Bob's skin, lower part just off it.</summary>
    void FaceSkin() => Place(new Vector3(0, 0.8f, 0.9f));

    void Place(Vector3 position)
    {
        m.transform.position = position;
        Do("frames 2");
    }

    [Fact]
    public void FlightRisesTurnsAndBuildsSpeedToTheCap()
    {
        // 29 frames climbing leave the height at 0.76 and 4 frames descending take it to 0.66, 0.1
        // lower; 9 frames of full right stick turn the yaw to 10 degrees.
        Do("hold up", "frames 29", "let up");
        Assert.Equal(0.76f, m.transform.position.y, 2);
        Do("hold down", "frames 4", "let down");
        Assert.Equal(0.66f, m.transform.position.y, 2);
        Do("stick 1 0", "frames 9");
        Assert.Equal(10, m.transform.eulerAngles.y, 1);
        Do("stick 0 1", "frames 150");
        Assert.Equal(m.Max_Speed, speed, 3);
        // The yaw staying at 10 shows that this mixed stick turns nothing, while the speed drops
        // below the cap without stopping.
        Do("stick -0.5 0.3", "frames 20");
        Assert.True(speed < m.Max_Speed && speed > 0);
        Assert.Equal(10, m.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void OnTheGroundSpeedIsHalfTheCapAndStopsAtOnce()
    {
        Do("stick 0 1", "frames 60");
        // Starting on the ground, forward stick holds the speed within two acceleration steps
        // above half the cap, and centring the stick makes it 0 with no frame run.
        Assert.InRange(speed, m.Max_Speed / 2, m.Max_Speed / 2 + 2 * m.acceleration);
        Do("stick 0 0");
        Assert.Equal(0, speed);
    }

    [Fact]
    public void LandingStopsTheBuzzAndSunlightIsNeitherGroundNorShade()
    {
        Assert.True(anim("Idle"));
        Assert.False(m.source.isPlaying);
        Do("hold up", "frames 45");
        Assert.True(anim("Flying") && m.source.isPlaying && m.exposed_sunlight);
        Assert.True(m.LowerPart.getCollided());
        Do("let up", "hold down", "frames 60");
        Assert.False(m.exposed_sunlight);
        Assert.True(anim("Idle") && !anim("Flying"));
        Assert.False(m.source.isPlaying);
    }

    [Fact]
    public void BitingOnSkinFeedsUntilStopBiteThenCoolsDown()
    {
        LandOnSkin();
        Do("tap bite");
        var at = m.transform.position;
        Assert.True(m.getisSucking());
        Assert.False(shown(m.joystick) || shown(m.SpeedUpbutton) || shown(m.SpeedDownbutton) || shown(m.BiteButton.gameObject));
        Assert.True(shown(m.StopBiteButton.gameObject));
        // An upward velocity is set during feeding; the position still matching the one at the
        // bite shows the insect is held in place.
        m.MosquitoModal.velocity = Vector3.up;
        // A stop tap after 90 frames is refused and one after 100 is taken; the cooldown button is
        // still shown 347 frames later and gives way to the bite button 3 frames after that.
        Do("frames 90", "tap stop");
        Assert.True(m.getisSucking());
        Assert.Equal(at, m.transform.position);
        Do("frames 10", "tap stop");
        Assert.False(m.getisSucking());
        Assert.True(shown(m.CooldownButton.gameObject) && !shown(m.BiteButton.gameObject));
        Do("frames 347");
        Assert.True(shown(m.CooldownButton.gameObject));
        Do("frames 3");
        Assert.True(shown(m.BiteButton.gameObject) && !shown(m.CooldownButton.gameObject));
    }

    [Fact]
    public void BiteIsRefusedWithBobMovingOffSkinOrWithBloodAtCapacity()
    {
        Do("tap bite");
        Assert.False(m.getisSucking());
        LandOnSkin();
        Do("bob moving", "tap bite");
        Assert.False(m.getisSucking());
        m.cumulative_blood_gain = m.gear.getblood_capacity();
        Do("bob still", "tap bite");
        Assert.False(m.getisSucking());
        m.cumulative_blood_gain = 0;
        Do("tap bite");
        Assert.True(m.getisSucking());
    }

    [Fact]
    public void FrontOnSkinTiltsTwoDegreesAStepUntilTheLowerPartTouches()
    {
        FaceSkin();
        Assert.True(m.FrontPart.isOnSkin() && !m.LowerPart.getCollided());
        Do("tap bite");
        // eulerAngles reports angles from 0 to 360, so a pitch of -2 degrees reads 358, and
        // subtracting 360 gives -2.
        Assert.Equal(-2, m.transform.eulerAngles.x - 360, 2);
        Do("frames 30");
        Assert.True(m.LowerPart.isOnSkin() && m.getisSucking());
        var pitch = m.transform.eulerAngles.x;
        Do("frames 5");
        Assert.Equal(pitch, m.transform.eulerAngles.x);
    }

    [Fact]
    public void MovingDrainsStaminaAndRestRegainsItAfterASecond()
    {
        Do("stick 0 1", "frames 99");
        // 99 frames of forward stick take 4 from 100, leaving 96; 48 frames of rest change
        // nothing, 11 more bring it to 100 within a whole unit, and 100 frames later it is exactly
        // 100.
        Assert.Equal(100 - 2 * 2, m.staminapoint, 1);
        Do("stick 0 0", "frames 48");
        Assert.Equal(96, m.staminapoint, 1);
        Do("frames 11");
        Assert.Equal(96 + 20 * 0.2f, m.staminapoint, 0);
        Do("frames 100");
        Assert.Equal(100, m.staminapoint);
    }

    [Fact]
    public void BoostMultipliesAccelerationAndCancelUndoesIt()
    {
        Do("boost");
        Assert.Equal(0.1f * m.boost_acc, m.acceleration, 4);
        Assert.True(shown(m.Cancel_Speed_boost_btn) && !shown(m.Speed_boost_btn));
        Do("unboost", "boost", "unboost");
        Assert.Equal(0.1f, m.acceleration, 4);
        // With stamina at 1 the boost ends by itself within 20 frames, putting acceleration back
        // to 0.1 and swapping the buttons back.
        m.staminapoint = 1;
        Do("boost", "frames 20");
        Assert.False(m.speed_boost);
        Assert.Equal(0.1f, m.acceleration, 4);
        Assert.True(shown(m.Speed_boost_btn) && !shown(m.Cancel_Speed_boost_btn));
    }

    [Fact]
    public void BobsSwatHurtsEndsABiteAndWaitsTwoSeconds()
    {
        LandOnSkin();
        Do("tap bite", "bob swat", "frames 2");
        var health = m.healthpoint;
        // One swat takes between 15 and 29 health; the next loss must not come within 97 frames
        // and must come by 100.
        Assert.InRange(health, 100 - 29, 100 - 15);
        Assert.True(m.DamagedScreen.isPlaying);
        Assert.False(m.getisSucking());
        Do("frames 97");
        Assert.Equal(health, m.healthpoint);
        Do("frames 3");
        Assert.True(m.healthpoint < health);
    }

    [Fact]
    public void ASwatDuringTheTiltEndsItSoTheInsectLandsAgain()
    {
        FaceSkin();
        Do("tap bite", "bob swat", "frames 2", "bob calm");
        Assert.False(m.getisSucking());
        Do("hold down", "frames 35", "let down");
        Assert.True(anim("Idle") && !anim("Pre_Suck"));
        Assert.False(m.source.isPlaying);
    }

    [Fact]
    public void FeedingSetsPreSuckThenSuckingAndPostSuckReturnsToFlying()
    {
        Do("hold up", "frames 5", "let up");
        FaceSkin();
        Assert.True(anim("Flying"));
        Do("tap bite", "frames 80");
        Assert.True(anim("Pre_Suck"));
        Assert.False(anim("Sucking"));
        Do("frames 10");
        Assert.True(anim("Sucking"));
        // Pre_Suck is set 80 frames after the bite and Sucking by 90; one frame after the stop
        // both are cleared, Post_Suck and Flying are set, and the pitch is back to 0.
        Do("frames 50", "tap stop", "frames 1");
        Assert.False(anim("Sucking") || anim("Pre_Suck"));
        Assert.True(anim("Post_Suck") && anim("Flying"));
        Assert.Equal(0, m.transform.eulerAngles.x);
        Assert.False(m.mosquitoState.CheckIsSucking());
    }
}
