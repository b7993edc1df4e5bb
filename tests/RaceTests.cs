/*
 * Checks how a race level is set up from the menu choices and how the cars drive: AI steering,
 * throttle and braking on the track, player axes and gearbox, and putting stopped or stray cars
 * back on the track. Face and Grass.Under move cars to chosen spots after the race has loaded.
 */
using UnityEngine;
using Xunit;

public class RaceSetupTests : GameTest
{
	[Fact]
	public void StartSetsUpEachCarFromTheChoices()
	{
		PasaSeleccionCar pasa = Race(car: 2, track: 1, direction: 1);
		pasa.bodyColor = new Color(1, 0, 0);
		pasa.centerlineColor = new Color(0, 0, 1);
		Frames();
		CarAI_V3 player = Car("buggyP"), rival = Car("buggyAI");
		// Track 1 loads level 5 because Race loads 4 + track; the colours set before the first
		// frame are the ones the start applies.
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal(new[] { 2, 6800, 3500, 705 }, new[] { player.modeloFisico, player.shiftUpRPM, player.shiftDownRPM, player.modelTorque });
		Assert.Equal(700, rival.modelTorque);
		Assert.Same(rival.gameObject, player.opRacers[0]);
		Assert.Same(player.gameObject, rival.opRacers[0]);
		Assert.Equal("PistaReverse", player.Pista.name);
		Assert.True(player.modelos[2].active);
		Assert.False(player.modelos[0].active);
		Assert.Equal(new Color(1, 0, 0), GameObject.Find("ShadowColor0").renderer.material.color);
		Assert.Equal(new Color(0, 0, 1), GameObject.Find("ShadowColor1").renderer.material.color);
		// Only the rival carries an active shadow projector, and it uses the rival's second
		// material.
		Assert.False(player.transform.Find("Sombra").gameObject.active);
		Projector shadow = rival.transform.Find("Sombra").GetComponent<Projector>();
		Assert.True(shadow.active);
		Assert.Same(rival.materiales[1], shadow.material);
	}

	[Fact]
	public void ALowPerformanceDemoHasNoShadowsNorPaint()
	{
		Race(mode: 0, performance: 0);
		Frames();
		// Performance 0 removes the rival's shadow and leaves the shadow colour white, while
		// direction 0 picks PistaNormal.
		Assert.False(Car("buggyAI").transform.Find("Sombra").gameObject.active);
		Assert.Equal(Color.white, GameObject.Find("ShadowColor0").renderer.material.color);
		Assert.Equal("PistaNormal", Car("buggyAI").Pista.name);
	}
}

public class AiDrivingTests : GameTest
{
	/// <summary>
	/// Places a car 0.5 above the track point that Levels.OnTrack gives for quad, facing along the
	/// track and turned by yaw degrees.
	/// </summary>
	static void Face(CarAI_V3 car, float quad, float yaw)
	{
		Quaternion facing;
		car.transform.position = Levels.OnTrack(quad, out facing) + new Vector3(0, 0.5f, 0);
		car.transform.rotation = facing * Quaternion.Euler(0, yaw, 0);
		// Slowly moving, so that it is not taken for stopped and put back.
		car.rigidbody.velocity = car.transform.forward * 0.5f;
	}

	[Fact]
	public void TheAiSteersBackTowardsTheTrackAndDrives()
	{
		Race();
		CarAI_V3 rival = Car("buggyAI");
		Frames();
		Face(rival, 5.5f, 20);
		Frames(30);
		// When turned 20° one way, the AI steers the other way by more than 3°, at full motor
		// torque of 500 × 4.5 = 2250 and with no brake.
		Assert.True(rival.collFR.steerAngle < -3, "steer " + rival.collFR.steerAngle);
		Assert.Equal(500 * 4.5f, rival.collBL.motorTorque);
		Assert.Equal(0, rival.collBL.brakeTorque);
		Face(rival, 5.5f, -20);
		Frames(30);
		Assert.True(rival.collFR.steerAngle > 3, "steer " + rival.collFR.steerAngle);
	}

	[Fact]
	public void TheAiReadsTheTrackOnAcrossTheEndOfTheStrip()
	{
		Race();
		Frames();
		CarAI_V3 rival = Car("buggyAI");
		// Near the last quad of the strip, the AI drives straight on, steering within ±1° at full
		// torque.
		Face(rival, Levels.Quads - 0.5f, 0);
		Frames(10);
		Assert.InRange(rival.collFR.steerAngle, -1f, 1f);
		Assert.Equal(500 * 4.5f, rival.collBL.motorTorque);
	}

	[Fact]
	public void TheAiBrakesWhenTheTrackFarAheadTurnsAwayAtSpeed()
	{
		Race();
		Frames();
		CarAI_V3 rival = Car("buggyAI");
		Face(rival, 5.5f, 0);
		// At speed 14 on this spot, the AI brakes with 300 within two frames.
		rival.rigidbody.velocity = rival.transform.forward * 14;
		Frames(2);
		Assert.Equal(300, rival.collBL.brakeTorque);
	}

	[Fact]
	public void TheAiSteersAsideForACarJustAhead()
	{
		Race();
		CarAI_V3 rival = Car("buggyAI");
		Face(rival, 1.5f, 0);
		Face(Car("buggyP"), 20.5f, 0);
		Frames(2);
		float alone = rival.collFR.steerAngle;
		// The second race leaves the player where the race put it, rather than far off at quad
		// 20.5, so the AI must steer more than 0.5° further than it did alone.
		Race();
		rival = Car("buggyAI");
		Face(rival, 1.5f, 0);
		Frames(2);
		Assert.True(rival.collFR.steerAngle > alone + 0.5f, alone + " then " + rival.collFR.steerAngle);
	}
}

public class PlayerDrivingTests : GameTest
{
	[Fact]
	public void AxesSteerThrottleAndBrake()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		Engine.Axis("Horizontal", 0.5f);
		Engine.Axis("Vertical", 1f);
		Frames();
		// Half horizontal input gives the two front wheels different angles, 9 and 15, and full
		// throttle gives 530 × 4.5 = 2385 torque.
		Assert.Equal(9f, player.collFL.steerAngle, 3);
		Assert.Equal(15f, player.collFR.steerAngle, 3);
		Assert.Equal(530 * 4.5f, player.collBL.motorTorque);
		Engine.Axis("HandBrake", 1f);
		Frames(2);
		Assert.Equal(300, player.collBL.brakeTorque);
		Assert.Equal(0, player.collBL.motorTorque);
	}

	[Fact]
	public void TheGearboxShiftsUpOnHighRpmAfterAPauseAndDownOnLowRpm()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		player.rigidbody.velocity = player.transform.forward * 20;
		player.collBL.rpm = player.collBR.rpm = 3000;
		// With the rear wheels at 3000 rpm and a speed of 20, the first shift waits past 20 frames
		// and the second comes by 40, at 7500 engine rpm; dropping the rpm to 100 shifts down
		// within one frame.
		Frames(20);
		Assert.Equal(1, Field<int>(player, "gear"));
		Frames(20);
		Assert.Equal(2, Field<int>(player, "gear"));
		Assert.Equal(7500, player.engineRPM);
		Engine.Axis("Horizontal", 1f);
		Frames();
		Assert.Equal(22.5f, player.collFR.steerAngle, 3);
		player.collBL.rpm = player.collBR.rpm = 100;
		Frames();
		Assert.Equal(1, Field<int>(player, "gear"));
	}
}

public class RecoveryTests : GameTest
{
	[Theory]
	[InlineData("buggyP", 140)]
	[InlineData("buggyAI", 40)]
	public void AStoppedCarIsPutBackAboveTheQuadAheadAfterThreeSecondsForThePlayerOrOneForTheAi(string name, int framesStill)
	{
		Race();
		Frames();
		CarAI_V3 car = Car(name);
		Vector3 before = car.transform.position;
		// The still frames are just under 3 seconds for the player and 1 for the AI. Within 15
		// more, the car is lifted to y 2, between 2 and 16 units on, and within 5 of the track
		// radius.
		Frames(framesStill);
		Assert.Equal(before, car.transform.position);
		Frames(15);
		Vector3 after = car.transform.position;
		Assert.Equal(2f, after.y, 3);
		Assert.InRange(Vector3.Distance(before, after), 2f, 16f);
		Assert.InRange(new Vector3(after.x, 0, after.z).magnitude, Levels.TrackRadius - 5, Levels.TrackRadius + 5);
	}

	[Fact]
	public void RPutsThePlayerBackAtOnce()
	{
		Race();
		Frames(2);
		CarAI_V3 player = Car("buggyP");
		Engine.Press("r");
		Frames();
		Assert.Equal(2f, player.transform.position.y, 3);
	}

	[Fact]
	public void ACarOffTheTrackComesBackToIt()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		player.rigidbody.velocity = player.transform.forward * 5;
		Frames();
		Grass.Under(player);
		Frames();
		// Grass.Under moves the car to the origin, off the track; within 160 frames it is back
		// within 5 of the track radius from the origin.
		Assert.True(player.outOfTrack);
		Frames(160);
		Assert.InRange(new Vector3(player.transform.position.x, 0, player.transform.position.z).magnitude, Levels.TrackRadius - 5, Levels.TrackRadius + 5);
	}
}

/// <summary>A ground that is not the track, and the player's car moved onto it.</summary>
static class Grass
{
	/// <summary>
	/// Lays a 60 × 60 mesh collider centred on the origin and sets the car 0.5 above its centre.
	/// </summary>
	public static void Under(CarAI_V3 car)
	{
		var mesh = new Mesh { vertices = new[] { new Vector3(-30, 0, -30), new Vector3(-30, 0, 30), new Vector3(30, 0, 30), new Vector3(30, 0, -30) }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		new GameObject("Grass", typeof(MeshCollider)).GetComponent<MeshCollider>().sharedMesh = mesh;
		car.transform.position = new Vector3(0, 0.5f, 0);
	}
}
