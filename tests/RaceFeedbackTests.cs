/*
 * Runs races built by GameTest.Race and checks what the player sees and hears: start and finish
 * signals, engine and skid sounds, dust and marks, the off-track label, the camera sequence,
 * distance culling and the look-at camera. Private camera fields are read and set through
 * reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartFinishTests : GameTest
{
	[Fact]
	public void StartFakeStartsTheRaceAndFinishTakesTheCarFromThePlayer()
	{
		Race();
		// Right after loading, before any frame has run, startRace is already true.
		Assert.Equal(true, CarAI_V3.startRace);
		Frames();
		CarAI_V3 player = Car("buggyP");
		player.SendMessage("FinishRaceAll", true);
		Frames();
		Assert.False(player.queryUserInput);
		Assert.Equal(250, player.maxTorque);
	}

	[Fact]
	public void BeforeTheStartCarsHoldTheBrakeAndSleep()
	{
		Race();
		// Forcing startRace to false holds the cars: even at full throttle the velocity is zeroed,
		// brake torque is 300 and motor torque is 0.
		CarAI_V3.startRace = false;
		Frames();
		CarAI_V3 player = Car("buggyP");
		player.rigidbody.velocity = new Vector3(0, 0, 5);
		Engine.Axis("Vertical", 1f);
		Frames();
		Assert.Equal(Vector3.zero, player.rigidbody.velocity);
		Assert.Equal(300, player.collBL.brakeTorque);
		Assert.Equal(0, player.collBL.motorTorque);
	}
}

public class CarFeedbackTests : GameTest
{
	[Fact]
	public void EnginePitchFollowsTheRpmAndPMutes()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		// Pitch is 0.5 + 0.0001 × rpm and volume is half the pitch, so 3000 rpm gives a pitch of
		// 0.8 and a volume of 0.4.
		Assert.Equal(0.5f + 0.0001f * player.engineRPM, player.audio.pitch, 4);
		Assert.Equal(player.audio.pitch / 2, player.audio.volume, 4);
		Engine.Press("p");
		Frames();
		Assert.Equal(0, player.audio.volume);
		Assert.Equal(0, player.audioFx[0].audio.volume);
	}

	[Fact]
	public void BeforeTheStartTheEngineRevsUpAndFallsBack()
	{
		Race();
		CarAI_V3.startRace = false;
		Frames();
		AudioSource engine = Car("buggyP").audio;
		float first = engine.pitch;
		Frames();
		// Before the start the pitch climbs 0.05 a frame, and afterwards it stays between 0.45 and
		// 1.15.
		Assert.Equal(first + 0.05f, engine.pitch, 4);
		Frames(30);
		Assert.InRange(engine.pitch, 0.45f, 1.15f);
	}

	[Fact]
	public void ASkiddingWheelSoundsRaisesDustLaysMarksAndTurnsItsTexture()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		player.rigidbody.velocity = player.transform.forward * 5;
		foreach (WheelCollider wheel in new[] { player.collFL, player.collFR, player.collBL, player.collBR })
		{
			wheel.sidewaysSlip = 20;
			wheel.rpm = 500;
		}
		Frames(2);
		// With the wheel rpm of 500 and slip of 20 set above, the expected skid volume of 250 /
		// 500 × 20 / 15 is about 0.667.
		Assert.Equal(250f / 500 * 20 / 15, player.audioFx[0].audio.volume, 4);
		Assert.True(player.groundDustEffect.particleEmitter.emitted > 0);
		Skidmarks marks = (Skidmarks)Object.FindObjectOfType(typeof(Skidmarks));
		Assert.Equal(0, marks.sections[4].lastIndex);
		Assert.True(player.wheelFL.renderer.material.GetTextureOffset("_MainTex").x < 0);
	}

	[Fact]
	public void ACollisionSoundsByItsSpeedAndOffTheTrackALabelBlinks()
	{
		Race();
		Frames();
		CarAI_V3 player = Car("buggyP");
		// A collision at a relative speed of 2.5 must play the crash sound at volume 0.5.
		player.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 2.5f) });
		AudioSource crash = GameObject.Find("CollSound").audio;
		Assert.True(crash.isPlaying);
		Assert.Equal(0.5f, crash.volume, 4);

		player.rigidbody.velocity = player.transform.forward * 5;
		Grass.Under(player);
		int shown = 0;
		for (int i = 0; i < 80; i++)
		{
			Frames();
			if (Drawn("Out of the Trak") != null) shown++;
		}
		// On grass the label blinks: it is drawn in 30 to 50 of the 80 frames, roughly half.
		Assert.InRange(shown, 30, 50);
	}
}

public class CameraTests : GameTest
{
	static MultiCamara Cameras() { return (MultiCamara)Object.FindObjectOfType(typeof(MultiCamara)); }

	[Fact]
	public void TheStartCameraFollowsTheDirectionThenCameraOneAfterElevenSecondsThenTimedAdvance()
	{
		// Direction 1 keeps StartCameraR and removes StartCameraN.
		Race(mode: 0, direction: 1);
		Frames();
		MultiCamara cams = Cameras();
		Assert.Equal("StartCameraR", cams.cameras[0].name);
		Assert.True(cams.cameras[0].active);
		Assert.Null(GameObject.Find("StartCameraN"));
		// Camera 0 is still on at frame 546 and camera 1 is on by frame 556, which is eleven
		// seconds at 50 frames each; camera 2 follows 510 frames later.
		Frames(545);
		Assert.Equal(0, cams.camaraActiva);
		Frames(10);
		Assert.Equal(1, cams.camaraActiva);
		Assert.True(cams.cameras[1].active);
		Assert.False(cams.cameras[0].active);
		Frames(510);
		Assert.Equal(2, cams.camaraActiva);
	}

	[Fact]
	public void TheTracksideCameraNearestTheCarIsChosenAndAMatchingDrawReturnsToCameraOne()
	{
		Race(mode: 0);
		Frames();
		MultiCamara cams = Cameras();
		SetField(cams, "start", true);
		cams.camaraActiva = 3;
		SetField(cams, "randomCamera", 0f);
		// With start forced on and the draw set to 0, a car placed near camera 4 makes camera 4
		// the trackside choice.
		Car("buggyP").transform.position = cams.cameras[4].transform.position + new Vector3(0, -4, 5);
		Frames();
		Assert.Equal(4, Field<int>(cams, "camaraTrack"));
		// Camera 4 is switched on; a draw of 4 at that switch sends the view straight back to 1.
		Assert.Contains(cams.camaraActiva, new[] { 4, 1 });
		Assert.True(cams.cameras[cams.camaraActiva].active);
		cams.camaraActiva = 4;
		SetField(cams, "randomCamera", 4f);
		Frames();
		Assert.Equal(1, cams.camaraActiva);
	}

	[Fact]
	public void CCyclesTheCamerasInAnInstantRace()
	{
		Race(mode: 1);
		Frames(560);
		MultiCamara cams = Cameras();
		Assert.Equal(1, cams.camaraActiva);
		// Pressing C steps the cameras from 1 to 5 and then wraps back to 1.
		foreach (int expected in new[] { 2, 3, 4, 5, 1 })
		{
			Engine.Press("c");
			Frames();
			Assert.Equal(expected, cams.camaraActiva);
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void DistantObjectsHideFakeShadowsAndMotionBlurFollowTheCamera(int performance)
	{
		Race(performance: performance);
		Frames();
		Transform camera = Cameras().cameras[0].transform;
		GameObject distant = GameObject.Find("Distant"), shadow = GameObject.Find("FakeShadow");
		Assert.False(distant.renderer.enabled);
		Assert.True(shadow.GetComponent<Projector>().enabled);
		// Distant shows once it is 14 from the camera. The fake shadow 9 away stays on only at
		// performance 0, while motion blur runs only at performance 1.
		distant.transform.position = camera.position + new Vector3(0, 0, 14);
		shadow.transform.position = camera.position + new Vector3(0, 0, 9);
		Frames();
		Assert.True(distant.renderer.enabled);
		Assert.Equal(performance == 0, shadow.GetComponent<Projector>().enabled);
		Assert.Equal(performance == 1, camera.GetComponent<MotionBlur>().enabled);
	}
}

public class SmoothLookAtTests : GameTest
{
	[Fact]
	public void TheCameraLooksAtTheCarWithAFieldOfViewByDistanceAndFog()
	{
		Race();
		Frames();
		GameObject look = GameObject.Find("LookAtCamera");
		Transform car = Car("buggyP").transform;
		Assert.Equal(15f, look.camera.fieldOfView);
		look.transform.position = car.position + new Vector3(0, 0, 10);
		Frames();
		// At 10 units the field of view grows from 15 to 40, and the fog density is 0.005.
		Assert.Equal(40f, look.camera.fieldOfView, 3);
		Assert.Equal(0.005f, RenderSettings.fogDensity);
		Assert.InRange(Vector3.Angle(look.transform.forward, car.position - look.transform.position), 0f, 0.5f);
	}
}
