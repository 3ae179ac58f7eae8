/*
 * Exercises the bone physics and head-look components on small hand-built transform chains,
 * updating the physical bones directly at 1/60 s instead of through the engine loop, and checks
 * two of these behaviours inside full scenes. Chain builds the bones, and Step feeds one
 * PhysicalBone update with a force and a list of colliders. The assertions cover the direction of
 * motion, bone lengths kept to three decimals, collider clearance and the return to rest.
 */
using System.Collections.Generic;
using MelroNex;
using UnityEngine;
using Xunit;

public class RigTests
{
    /// <summary>
    /// Each offset is local to the bone before it, so (0,0,0), (0,-0.2,0), (0,-0.2,0) gives a root
    /// with two 0.2 links hanging straight down.
    /// </summary>
    static Transform[] Chain(params Vector3[] offsets)
    {
        var chain = new List<Transform>();
        Transform parent = null;
        foreach (Vector3 offset in offsets)
        {
            Transform t = new GameObject("Bone" + chain.Count).transform;
            t.SetParent(parent, false);
            t.localPosition = offset;
            chain.Add(t);
            parent = t;
        }
        return chain.ToArray();
    }

    static void Step(PhysicalBone bone, Vector3 force, List<PhysicalBoneCollider> colliders)
    {
        // Every call passes the same third and fourth arguments and a 1/60 s step, so tests differ
        // only in force and colliders.
        bone.DoUpdate(force, colliders, 1, Vector3.zero, 1f / 60f);
    }

    [Fact]
    public void PhysicalChainSwingsUnderForceAndKeepsItsLengths()
    {
        Game.Start(SceneName.TitleScene);
        Transform[] chain = Chain(Vector3.zero, new Vector3(0, -0.2f, 0), new Vector3(0, -0.2f, 0));
        PhysicalBone bone = chain[0].gameObject.AddComponent<PhysicalBone>();
        for (int i = 0; i < 60; i++) Step(bone, new Vector3(30, 0, 0), new List<PhysicalBoneCollider>());

        // The tip must have moved more than 0.05 along x while both links stay 0.2 long.
        Assert.True(chain[2].position.x > 0.05f);
        Assert.Equal(0.2f, Vector3.Distance(chain[0].position, chain[1].position), 3);
        Assert.Equal(0.2f, Vector3.Distance(chain[1].position, chain[2].position), 3);
    }

    [Fact]
    public void SphereColliderKeepsTheTipOutside()
    {
        Game.Start(SceneName.TitleScene);
        Transform[] chain = Chain(Vector3.zero, new Vector3(0, -0.3f, 0));
        PhysicalBone bone = chain[0].gameObject.AddComponent<PhysicalBone>();
        GameObject ball = new GameObject("Ball");
        // The tip starts at (0,-0.3,0), 0.15 from the ball's centre, and the +x force pushes it
        // toward the ball.
        ball.transform.position = new Vector3(0.15f, -0.3f, 0);
        ball.AddComponent<SphereCollider>().radius = 0.1f;
        PhysicalBoneCollider collider = ball.AddComponent<PhysicalBoneCollider>();
        // One step starts the new components; the collider is then updated before the bone is
        // given it.
        EngineLoop.Step();
        collider.DoUpdate();

        for (int i = 0; i < 60; i++) Step(bone, new Vector3(60, 0, 0), new List<PhysicalBoneCollider> { collider });

        // Clearance is the sphere's 0.1 radius plus the bone radius, less 0.001 for rounding, and
        // the tip must still have moved toward +x.
        Assert.True(Vector3.Distance(chain[1].position, ball.transform.position) >= 0.1f + bone.radius - 1e-3f);
        Assert.True(chain[1].position.x > 0.01f);
    }

    [Fact]
    public void SimpleUpdateLandsBetweenTheLastTwoSteps()
    {
        Game.Start(SceneName.TitleScene);
        Transform[] chain = Chain(Vector3.zero, new Vector3(0, -0.3f, 0));
        PhysicalBone bone = chain[0].gameObject.AddComponent<PhysicalBone>();
        var none = new List<PhysicalBoneCollider>();
        for (int i = 0; i < 5; i++) Step(bone, new Vector3(30, 0, 0), none);
        float before = chain[1].position.x;
        Step(bone, new Vector3(30, 0, 0), none);
        float after = chain[1].position.x;

        // A fraction of 0.5 must place the tip 30% to 70% of the way from before to after; for
        // before 0.10 and after 0.14 that is 0.112 to 0.128.
        bone.DoSimpleUpdate(Vector3.zero, 0.5f);

        Assert.True(after > before);
        Assert.InRange(chain[1].position.x, before + (after - before) * 0.3f, before + (after - before) * 0.7f);
    }

    [Fact]
    public void WindZoneReachesTheModelsBonesThroughTheManager()
    {
        Game.Start(SceneName.CostumeScene);
        Transform skirtTip = Game.Find("Skirt2").transform;
        Vector3 rest = skirtTip.position;
        PhysicalBoneWindZone zone = Game.Get<PhysicalBoneWindZone>("WindZone");
        // The zone faces +x; one step lets that rotation apply before the directional mode and
        // strength are set.
        zone.transform.rotation = Quaternion.LookRotation(Vector3.right);
        EngineLoop.Step();
        zone.windMode = WindZoneMode.Directional;
        zone.windMain = 10;
        // Within one second the skirt tip must move more than 0.02 along x.
        Game.Seconds(1);

        Assert.True(skirtTip.position.x - rest.x > 0.02f);
    }

    [Fact]
    public void SpringBoneBendsUnderForceAndReturns()
    {
        Game.Start(SceneName.TitleScene);
        Transform[] chain = Chain(Vector3.zero, new Vector3(0, -0.3f, 0));
        SpringBone spring = chain[0].gameObject.AddComponent<SpringBone>();
        // Zero gravity leaves the spring force as the only push.
        spring.gravity = Vector3.zero;
        EngineLoop.Step();

        spring.springForce = new Vector3(0.005f, 0, 0);
        // 120 updates under a small +x force bend the tip past 0.03 while the link keeps its 0.3
        // length.
        for (int i = 0; i < 120; i++) spring.UpdateSpring();
        Assert.True(chain[1].position.x > 0.03f);
        Assert.Equal(0.3f, Vector3.Distance(chain[0].position, chain[1].position), 3);

        spring.springForce = Vector3.zero;
        // With the force gone, 600 updates must bring the tip back within 0.005 of the axis.
        for (int i = 0; i < 600; i++) spring.UpdateSpring();
        Assert.True(Mathf.Abs(chain[1].position.x) < 0.005f);
    }

    [Fact]
    public void HeadTurnsTowardATargetWithinItsLimitAndStaysForOneAhead()
    {
        Game.Start(SceneName.TitleScene);
        Transform[] chain = Chain(Vector3.zero, new Vector3(0, 0.3f, 0), new Vector3(0, 0.1f, 0));
        HeadLookController look = chain[0].gameObject.AddComponent<HeadLookController>();
        BendingSegment segment = new BendingSegment { firstTransform = chain[1], lastTransform = chain[2], bendingMultiplier = 1f };
        look.segments = new[] { segment };
        // The target lies straight ahead along +z at the segment's height, so the tip should stay
        // within 1 degree of no rotation.
        look.target = new Vector3(0, 0.3f, 5);
        Game.Seconds(2);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, chain[2].rotation), 1);

        // A target off to +x must turn the tip at least 25 degrees in yaw, but no further than the
        // segment's maxAngleDifference plus 0.5.
        look.target = new Vector3(5, 0.4f, 0);
        Game.Seconds(3);
        float yaw = chain[2].eulerAngles.y;
        Assert.InRange(yaw, 25f, segment.maxAngleDifference + 0.5f);
    }

    [Fact]
    public void OnTheFirstHomeVisitSheIdlesAndLooksAtTheGazeCursor()
    {
        // Game.Start cleared HomeControl's initialized flag, so this counts as a first visit.
        Game.Start(SceneName.HomeScene);
        Game.Seconds(2);
        Assert.Equal("idle3", Game.Get<Animator>("shoko90(Clone)").runtimeAnimatorController.name);

        Transform head = Game.Find("Head").transform;
        Vector3 toCursor = Game.Find("shoko90(Clone)/Cursor").transform.position - head.position;
        // The head's forward direction must lie within 15 degrees of the cursor.
        Assert.True(Vector3.Angle(head.forward, toCursor) < 15f);
    }
}
