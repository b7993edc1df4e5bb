/*
 * Exercises single components on hand-made objects outside any level; each class uses GameTest, so
 * it starts from an empty engine and fails on any logged error. Tests send messages or step
 * frames, then read transforms, velocities, materials, the loaded level, terrain heights or
 * captured console text. Frame counts match the seconds in test names at 50 frames a second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Components that no level of the host holds, put on objects as a level would.</summary>
public class ExplosionTests : GameTest
{
	/// <summary>
	/// Makes a block at (7, 0, 0) whose OnCollideExplode uses a registered Explosion prefab. The
	/// block is returned after Build, so this relies on Build having already run the callback that
	/// assigns it.
	/// </summary>
	static GameObject Block(float explodeSecs)
	{
		GameObject block = null;
		Engine.Build(() =>
		{
			GameObject prefab = Engine.Prefab(new GameObject("Explosion", typeof(OnExplosionEffect)));
			block = new GameObject("Block", typeof(OnCollideExplode));
			block.transform.position = new Vector3(7, 0, 0);
			block.GetComponent<OnCollideExplode>().explosionPrefab = prefab;
			block.GetComponent<OnCollideExplode>().explodeSecs = explodeSecs;
		});
		return block;
	}

	[Fact]
	public void ACollisionSpawnsAnExplosionThatPushesNearBodiesAndGoes()
	{
		// Body is 0.3 along x from the contact at (0, 2, 0) and Far is 1 along z; after one frame
		// only Body is pushed, and Far only picks up speed within the next 50 frames.
		GameObject block = Block(-1);
		var body = new GameObject("Body", typeof(Rigidbody), typeof(Collider));
		body.transform.position = new Vector3(0.3f, 2, 0);
		var far = new GameObject("Far", typeof(Rigidbody), typeof(Collider));
		far.transform.position = new Vector3(0, 2, 1);
		// The explosion must sit exactly at the single contact's point, with its up axis along
		// that contact's normal.
		block.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = new Vector3(0, 2, 0), normal = Vector3.right } } });
		GameObject boom = GameObject.Find("Explosion(Clone)");
		Assert.Equal(new Vector3(0, 2, 0), boom.transform.position);
		Assert.Equal(Vector3.right, boom.transform.up);
		Frames();
		Assert.Equal(new Vector3(2, 0, 0), body.rigidbody.velocity);
		Assert.Equal(Vector3.zero, far.rigidbody.velocity);
		Frames(50);
		Assert.True(far.rigidbody.velocity.z > 0);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void ATimedBlockExplodesWhereItStandsAfterItsSeconds()
	{
		Block(2);
		// 99 frames fall just short of 2 seconds and two more pass them; with no collision, the
		// explosion appears at the block's own position.
		Frames(99);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		Frames(2);
		Assert.Equal(new Vector3(7, 0, 0), GameObject.Find("Explosion(Clone)").transform.position);
	}
}

public class PropTests : GameTest
{
	[Fact]
	public void AnimaTexRuedaScrollsAgainstTheCarsSpeed()
	{
		Renderer wheel = null;
		Engine.Build(() =>
		{
			// The car component is disabled so velocidad stays at 20; one frame later the wheel's
			// texture offset x must be -2, opposite in sign to the speed.
			var car = new GameObject("Car").AddComponent<CarAI_V3>();
			car.enabled = false;
			car.velocidad = 20;
			wheel = new GameObject("Wheel", typeof(Renderer)).renderer;
			wheel.gameObject.AddComponent<AnimaTexRueda>().targetScript = car.gameObject;
		});
		Frames();
		Assert.Equal(new Vector2(-2, 0).x, wheel.material.GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void BasicRotateTurnsSixDegreesASecond()
	{
		var prop = new GameObject("Prop", typeof(Basic_Rotate));
		Frames(50);
		Assert.Equal(6f, prop.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void NoiseRotationSwingsAboutItsStartWithinTheRange()
	{
		var prop = new GameObject("Prop");
		prop.transform.localRotation = Quaternion.Euler(0, 90, 0);
		prop.AddComponent<NoiseRotation>();
		Frames(30);
		// The expected swing is SmoothRandom.GetVector3(1), centred by subtracting 0.5 per axis
		// and scaled by 60, so a sample of 0.75 gives 15°; it is applied after the starting 90°
		// yaw, and the result must also differ from no swing at all.
		Vector3 swing = Vector3.Scale(SmoothRandom.GetVector3(1) - new Vector3(0.5f, 0.5f, 0.5f), new Vector3(60, 60, 60));
		Vector3 expected = (Quaternion.Euler(0, 90, 0) * Quaternion.Euler(swing)) * Vector3.forward;
		Assert.InRange(Vector3.Angle(expected, prop.transform.forward), 0f, 0.1f);
		Assert.NotEqual(Quaternion.Euler(0, 90, 0) * Vector3.forward, prop.transform.forward);
	}

	[Fact]
	public void RandomPaintGivesEachPartItsOwnColour()
	{
		var parts = Enumerable.Range(0, 3).Select(i => new GameObject("Part" + i, typeof(Renderer)).transform).ToArray();
		new GameObject("Painter").AddComponent<RandomPaint>().Parts = parts;
		Frames();
		Color[] colours = parts.Select(p => p.renderer.material.color).ToArray();
		Assert.Equal(3, colours.Distinct().Count());
		Assert.All(colours, c => Assert.True(c != Color.white && c.r >= 0 && c.r <= 1 && c.g <= 1 && c.b <= 1));
	}

	[Fact]
	public void SemaforoShowsItsTextureThenCyclesByTime()
	{
		Texture first = new Texture();
		Texture[] lights = { new Texture(), new Texture(), new Texture(), new Texture() };
		Renderer lamp = null;
		Engine.Build(() =>
		{
			lamp = new GameObject("Lamp", typeof(Renderer)).renderer;
			var semaforo = lamp.gameObject.AddComponent<Semaforo>();
			semaforo.texture = first;
			semaforo.textures = lights;
		});
		Assert.Same(first, lamp.material.mainTexture);
		Frames(50);
		// After 50 frames the last of the four textures shows, and 20 frames later the cycle has
		// wrapped back to the first.
		Assert.Same(lights[3], lamp.material.mainTexture);
		Frames(20);
		Assert.Same(lights[0], lamp.material.mainTexture);
	}
}

public class BaricentroTests : GameTest
{
	[Fact]
	public void TheBlendedNormalUnderTheMouseIsDrawn()
	{
		// The camera at height 10 looks straight down, so a click at screen centre hits this
		// triangle at (0, 0, 0).
		var mesh = new Mesh
		{
			vertices = new[] { new Vector3(-10, 0, -10), new Vector3(-10, 0, 10), new Vector3(10, 0, 0) },
			triangles = new[] { 0, 1, 2 },
			normals = new[] { Vector3.up, Vector3.up, new Vector3(1, 1, 0) }
		};
		new GameObject("Ground", typeof(MeshCollider)).GetComponent<MeshCollider>().sharedMesh = mesh;
		var eye = new GameObject("Eye", typeof(Camera), typeof(Baricentro));
		eye.transform.position = new Vector3(0, 10, 0);
		eye.transform.rotation = Quaternion.Euler(90, 0, 0);
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Frames();
			Engine.Click(Screen.width / 2, Screen.height / 2);
			Frames();
		}
		finally { Console.SetOut(console); }
		// Point (0, 0, 0) has barycentric weights 0.25, 0.25 and 0.5 here, so the blend is 0.25·up
		// + 0.25·up + 0.5·(1, 1, 0) = (0.5, 1, 0), which normalised is (0.45, 0.89, 0); the ray is
		// drawn from the hit point.
		Assert.Equal("DrawRay (0.00, 0.00, 0.00) (0.45, 0.89, 0.00)", output.ToString().Trim());
	}
}

public class LevelChangeTests : GameTest
{
	[Fact]
	public void RLoadsTheMenu()
	{
		Play(1);
		new GameObject("Restart", typeof(Restart));
		Frames();
		Assert.Equal(1, Application.loadedLevel);
		Engine.Press("r");
		Frames();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LoadLevelWaitsUntilItsLevelHasStreamed()
	{
		Play(0);
		Application.SetStreamProgress(1, 0.5f);
		new GameObject("Loader").AddComponent<LoadLevel>().levelToLoad = 1;
		// Level 1 is only half streamed, so three frames keep the menu loaded; once its progress
		// reaches 1, a single frame loads it.
		Frames(3);
		Assert.Equal(0, Application.loadedLevel);
		Application.SetStreamProgress(1, 1f);
		Frames();
		Assert.Equal(1, Application.loadedLevel);
	}
}

public class RestartWhenStuckTests : GameTest
{
	/// <summary>
	/// Builds a car 0.5 above the origin on two wheels spinning at rpm 20, with an optional start
	/// at (5, 1, 5); the 30° roll is applied after Build.
	/// </summary>
	static RestartWhenStuck Car(bool withStart)
	{
		RestartWhenStuck car = null;
		Engine.Build(() =>
		{
			car = Levels.Obj("Car", null, new Vector3(0, 0.5f, 0), typeof(Rigidbody)).AddComponent<RestartWhenStuck>();
			foreach (float x in new[] { -1f, 1f }) Levels.Obj("Wheel", car.transform, new Vector3(x, -0.2f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>().rpm = 20;
			if (withStart) car.startPosition = Levels.Obj("Start", null, new Vector3(5, 1, 5)).transform;
		});
		car.transform.rotation = Quaternion.Euler(0, 0, 30);
		return car;
	}

	[Fact]
	public void TheResetButtonPutsTheCarAtItsStart()
	{
		RestartWhenStuck car = Car(true);
		car.startPosition.rotation = Quaternion.Euler(0, 90, 0);
		car.rigidbody.velocity = new Vector3(3, 0, 0);
		Engine.Press("ResetCar");
		Frames();
		Assert.Equal(new Vector3(5, 1, 5), car.transform.position);
		Assert.Equal(90f, car.transform.eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
	}

	[Fact]
	public void AutoResetsWhenAirborneOrStuckPastTheLimitButNotWhileMoving()
	{
		RestartWhenStuck car = Car(false);
		car.Auto = true;
		// With no ground the car is airborne: nothing happens for 249 frames, then within two more
		// it is lifted by 0.1 and set upright.
		Frames(249);
		Assert.Equal(0.5f, car.transform.position.y, 4);
		Frames(2);
		Assert.Equal(0.6f, car.transform.position.y, 4);
		Assert.Equal(Vector3.up, car.transform.up);

		var ground = new Mesh { vertices = new[] { new Vector3(-9, 0, -9), new Vector3(-9, 0, 9), new Vector3(9, 0, 0) }, triangles = new[] { 0, 1, 2 } };
		new GameObject("Ground", typeof(MeshCollider)).GetComponent<MeshCollider>().sharedMesh = ground;
		car.rigidbody.velocity = new Vector3(1, 0, 0);
		// While the car moves over ground, 300 frames bring no reset; once it has stopped, another
		// reset within 255 frames adds a further 0.1.
		Frames(300);
		Assert.Equal(0.6f, car.transform.position.y, 4);
		car.rigidbody.velocity = Vector3.zero;
		Frames(255);
		Assert.Equal(0.7f, car.transform.position.y, 4);
	}
}

public class ManageTerrainTests : GameTest
{
	[Fact]
	public void HeightsComeFromTheTerrMeshesBeneath()
	{
		var data = new TerrainData { heightmapWidth = 4, heightmapHeight = 4, size = new Vector3(30, 200, 30) };
		new GameObject("Terrain").AddComponent<Terrain>().terrainData = data;
		Plane("terr", 50, 12);
		Plane("roof", 100, 40);
		new GameObject("Manager", typeof(ManageTerrain));
		Frames();
		// Four samples over 30 units sit at x 0, 10, 20 and 30 along the second index. Those at 0
		// and 10 lie over the terr plane, which ends at x 12, and get 50 / 200 = 0.25; the rest
		// get 0, and the higher roof plane is ignored.
		float[,] heights = data.GetHeights(0, 0, 4, 4);
		for (int w = 0; w < 4; w++)
			for (int h = 0; h < 4; h++)
				Assert.Equal(h < 2 ? 0.25f : 0f, heights[w, h]);
	}

	static void Plane(string name, float y, float maxX)
	{
		var mesh = new Mesh { vertices = new[] { new Vector3(-5, y, -5), new Vector3(-5, y, 40), new Vector3(maxX, y, 40), new Vector3(maxX, y, -5) }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		new GameObject(name, typeof(MeshCollider)).GetComponent<MeshCollider>().sharedMesh = mesh;
	}
}

public class ReadTextTests : GameTest
{
	[Fact]
	public void AFilesLinesGoToTheLogAndAMissingFileSaysSo()
	{
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, new[] { "first line", "second line" });
		var reader = new GameObject("Reader").AddComponent<ReadText>();
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			// Each line of an existing file is printed on its own; a missing file prints a single
			// line naming it.
			reader.ReadFile(file);
			reader.ReadFile(file + ".missing");
		}
		finally { Console.SetOut(console); }
		File.Delete(file);
		Assert.Equal(new[] { "first line", "second line", "Could not Open the file: " + file + ".missing for reading." },
			output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}
